/*
 * Singleton that builds the achievement popup. Init places the prefab under the anchor, adds
 * MAchievementBox and loads the "AchievementBoxLA" atlas bundle. The callback assigns the atlas,
 * initializes and hides the popup, and only then creates a separate MAchievementSuccessCheck
 * object, so the per-frame check does not start before mUI and its queue exist. SetActive rechecks
 * the post buttons whenever the popup is shown, and Free destroys both objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TAchievementBox {
	public static TAchievementBox Self;
	
    public MAchievementBox mUI;
    public MAchievementSuccessCheck mCheck;

	public static IEnumerator Init() {
		if ( null != Self ){
			yield break;
		}
		
		yield return true;
		Self = new TAchievementBox();
		
		GameObject tObj = GBuild.BuildPrefab( "UI/AchievementBox" );

		tObj.name = "AchievementBox";
		Extension.AddChild( MGameSystem.Self.GetAnchorObj() , tObj );
		tObj.transform.localPosition = new Vector3( 0 , -220, -500 );
		tObj.transform.localScale = Vector3.one;
		Self.mUI = tObj.AddComponent<MAchievementBox>();
		yield return MGameSystem.Self.StartCoroutine( 
			GLoadBundle.LoadAssetBundle( 
				"AchievementBoxLA"
				,Self.FinishAtlasBundle
			) 
		);
	}
	
	private void FinishAtlasBundle( Object[] iBundle ){
		GameObject tGameObject = Extension.Load( iBundle , "AchievementBoxLA" , typeof( GameObject ) ) as GameObject;
		mUI.mAtlas = tGameObject.GetComponent<UIAtlas>();

		mUI.Init();
		
		SetActive( false );
		
        // The check lives on its own GameObject, so it keeps polling while the popup object is
        // inactive.
        GameObject tObj = new GameObject("AchievementSuccessCheck");
        mCheck = tObj.AddComponent<MAchievementSuccessCheck>();
        mCheck.Init();
	}

    

	
	public void SetActive( bool iActive )
	{
		mUI.gameObject.SetActive( iActive );	
		if ( iActive == true ){
			mUI.OpenPostBtn();
		}
	}
	
	public static IEnumerator Free() {
		if ( null == TAchievementBox.Self ){
			yield break;
		}
		yield return true;
		Object.DestroyObject( Self.mUI.gameObject );
        Object.DestroyObject( Self.mCheck.gameObject );
		Self = null;
	}
}
