/*
 * Owns one shared mail panel. Init creates the instance, builds the prefab under the game anchor
 * with an MMail component, then loads an atlas bundle whose callback initialises and hides the
 * panel. SetActive shows the panel with refreshed contents, and Free destroys it and clears Self.
 */
using UnityEngine;
using System.Collections;

public class TMail
{
	public static TMail Self = null;
	public MMail 	mUI 		= null;

	public TMail() {}

	public static IEnumerator Init()
	{
		// A second Init does nothing while an instance exists.
		if( Self != null )
		{
			yield break;
		}

		yield return true;

		Self	= new TMail();
		GameObject tObj		= GBuild.BuildPrefab("UI/MailUI");
		tObj.name			= "Mail";
		Extension.AddChild( MGameSystem.Self.GetAnchorObj(), tObj );
		tObj.transform.localPosition		= new Vector3( 0, 0, -2 );
		tObj.transform.localScale			= Vector3.one;
		Self.mUI			= tObj.AddComponent< MMail >();

		yield return MGameSystem.Self.StartCoroutine( GLoadBundle.LoadAssetBundle( "MailBoxLA", Self.FinishAtlasBundle ) );
	}

	/// <summary>
	/// Bundle callback that sets mUI's atlas before calling its Init.
	/// </summary>
	void FinishAtlasBundle( Object[] iBundle )
	{
		GameObject tObj					= Extension.Load( iBundle, "MailBoxLA", typeof( GameObject ) ) as GameObject;
		mUI.mAtlas						= tObj.GetComponent<UIAtlas>();
		Self.mUI.Init();
		Self.SetActive(false);
	}
	
	public void SetActive( bool iActive )
	{
		mUI.gameObject.SetActive( iActive );
		if( iActive )
		{
			mUI.UpdateMail();
			mUI.CheckIsDrag();
			mUI.CheckFriendBtnEnable();
		}
	}
	
	public static IEnumerator Free()
	{
		if( Self == null )
		{
			yield break;
		}

		yield return true;

		Object.DestroyObject( Self.mUI.gameObject );
		Self	= null;
	}
}
