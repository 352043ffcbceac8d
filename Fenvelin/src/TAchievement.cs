/*
 * Singleton that builds the achievement screen. Init creates the prefab under the game's anchor,
 * adds MAchievement and loads the "AchievementLA" atlas bundle; the callback assigns the atlas,
 * runs MAchievement.Init and hides the screen. SetActive rebuilds the current page's icons before
 * each show or hide. Free destroys the screen and clears Self so Init can run again.
 */
using UnityEngine;
using System.Collections;

public class TAchievement {
	public static TAchievement Self;

    public MAchievement mUI;
	
	/// <summary>
	/// Returns at once while an instance already exists, so repeated calls build nothing.
	/// </summary>
	public static IEnumerator Init() {
		if ( null != Self ){
			yield break;
		}



		yield return true;
		Self = new TAchievement();

		GameObject tObj = GBuild.BuildPrefab( "UI/Achievement" );
		tObj.name = "Achievement";
		Extension.AddChild( MGameSystem.Self.GetAnchorObj() , tObj );
		tObj.transform.localPosition = new Vector3( 0 , 0 , -2 );
		tObj.transform.localScale = Vector3.one;
		
		Self.mUI = tObj.AddComponent<MAchievement>();
		yield return MGameSystem.Self.StartCoroutine( 
			GLoadBundle.LoadAssetBundle( 
				 "AchievementLA"
				,Self.FinishAtlasBundle
			) 
		);
	}
	
	private void FinishAtlasBundle( Object[] iBundle ){
		GameObject tGameObject = Extension.Load( iBundle , "AchievementLA" , typeof( GameObject ) ) as GameObject;
		mUI.mAtlas = tGameObject.GetComponent<UIAtlas>();
		
		Self.mUI.Init();

		Self.SetActive( false );
		
	}


	public void SetActive( bool iActive ) {
		mUI.UpdateIcon();
		mUI.gameObject.SetActive( iActive );
	}
	
	public static IEnumerator Free() {
		if ( null == Self ){

			yield break;
		}
		yield return true;
		Object.DestroyObject( Self.mUI.gameObject );
		Self = null;
	}
}
