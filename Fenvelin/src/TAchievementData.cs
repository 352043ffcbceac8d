/*
 * Singleton store of achievement definitions. Init loads the XML list from the "AchievementData"
 * bundle and then the icon atlas from "AchievementIcon", in that order. Lookups by ID scan the
 * whole list and return the last match, or an empty string, false or 0 when nothing matches. Index
 * lookups use list position instead, and SetAchievementFinish treats an ID as a 1-based position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One achievement as read from XML: ID, description text, oil reward and finish flag.
/// </summary>
public class AchievementData{
	public sbyte ID;
	public string Content;
	public int Oil;
	public bool bFinish;
}

public class TAchievementData {
	public static TAchievementData Self;

	public List<AchievementData> mAchievementDataList;
	public UIAtlas mAtlas;

	public static IEnumerator Init() {
		if ( null != Self ){

			yield break;
		}
		yield return true;
		Self = new TAchievementData();


		yield return MGameSystem.Self.StartCoroutine( 
			GLoadBundle.LoadAssetBundle( 
				 "AchievementData"
				,Self.FinishBundleData
			) 
		);
		yield return MGameSystem.Self.StartCoroutine( 
			GLoadBundle.LoadAssetBundle( 
				"AchievementIcon"
				,Self.FinishAtlasBundle
			) 
		);
	}

	private void FinishBundleData( Object[] iBundle ){
		mAchievementDataList = Extension.XmlToData< List<AchievementData> >( iBundle , "AchievementData" , new System.Type[ 0 ] );

	}
	
	private void FinishAtlasBundle( Object[] iBundle ){
		GameObject tGameObject = Extension.Load( iBundle , "AchievementIcon" , typeof( GameObject ) ) as GameObject;
		TAchievementData.Self.mAtlas = tGameObject.GetComponent<UIAtlas>();
	}

	public sbyte GetAchievementCount(){
		return ( sbyte )mAchievementDataList.Count;
	}

	/// <summary>
	/// Looks up by list position, not by ID; MAchievement passes slot plus page offset.
	/// </summary>
	public sbyte GetAchievementID( byte iIndex ){
		return mAchievementDataList[ iIndex ].ID;
	}

	public string GetAchievementContent( byte ID ){
		string tContent = "";

		for ( int i = 0 ; i < mAchievementDataList.Count ; i ++ ){
			if ( mAchievementDataList[ i ].ID == ID ){
				tContent = mAchievementDataList[ i ].Content;
			}
		}

		return tContent;
	}

	public bool GetAchievementFinish( byte ID ){
		bool tbFinish = false;
		
		for ( int i = 0 ; i < mAchievementDataList.Count ; i ++ ){
			if ( mAchievementDataList[ i ].ID == ID ){
				tbFinish = mAchievementDataList[ i ].bFinish;
			}
		}
		
		return tbFinish;  
	}

	public sbyte GetAchievementFinishCount() {
		sbyte tFinishCount = 0;

		for ( int i = 0 ; i < mAchievementDataList.Count ; i ++ ){
			if ( mAchievementDataList[ i ].bFinish ){
				tFinishCount ++;
			}
		}
		return tFinishCount;
	}

	/// <summary>
	/// Marks as finished each entry whose ID equals the numeric value of any char in iIDArray, so a
	/// char with value 5 marks ID 5; values that match no ID are ignored.
	/// </summary>
	public void SetAlreadyHaveAchievementromServer( char[] iIDArray ){
		for ( int i = 0 ; i < iIDArray.Length ; i ++ ){
			for ( byte j = 0 ; j < mAchievementDataList.Count ; j ++ ){
				if ( iIDArray[ i ] == mAchievementDataList[ j ].ID ){
					mAchievementDataList[ j ].bFinish = true;
				}
			}
		}
	}

	public void SetAchievementFinish( byte iID ){
		// Valid IDs run from 1 to Count; ID 3 sets index 2, which is the entry with ID 3 only when
		// the list is ordered by ID starting at 1.
		if ( iID <= 0 || iID > mAchievementDataList.Count ){
			Debug.Log("SetAchievementFinish Out of Range!");
			return;
		}
		mAchievementDataList[ iID - 1 ].bFinish = true;

	}

	public int GetAchievementAward( byte iID ){
		int tOil = 0;
		for ( byte i = 0 ; i < mAchievementDataList.Count ; i ++ ){
			if ( iID == mAchievementDataList[ i ].ID ){
				 tOil = mAchievementDataList[ i ].Oil;
			}
		}
		return tOil;
	}
	
}
