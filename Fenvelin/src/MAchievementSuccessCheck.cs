/*
 * Checks the achievement popup queue every frame. When records wait and none is on screen, it
 * fills the popup with the head record and shows it, waiting out the balance game state unless
 * bBalance is set. Once the queue is empty, it hides a popup that is still open.
 */
using UnityEngine;

public class MAchievementSuccessCheck : MonoBehaviour {
    
    /// <summary>
    /// True while a popup is on screen; MAchievementBox clears it on any click.
    /// </summary>
    public bool bShow;
    public bool bBalance;

	void Start () {
        
	}

    public void Init()
    {
        bShow = false;
        bBalance = false;
    }

	void Update () {

        if (gameObject == null)
        {
            return;
        }
			
		if ( TAchievementBox.Self.mUI.mAchievementBoxDataList.Count > 0 
			&& bShow == false 
		) {			
			if ( MGameSystem.Self.mGameState != eGameState.GS_BALANCE || bBalance) {
				AchievementBoxRecord tRecord = TAchievementBox.Self.mUI.mAchievementBoxDataList[ 0 ];
				bShow = true;
				
				TAchievementBox.Self.mUI.ChangeIconAndAward( tRecord.mType , tRecord.mAchievementID , tRecord.mAwardNum );
				TAchievementBox.Self.SetActive( true );
			}
		}
		if ( TAchievementBox.Self.mUI.mAchievementBoxDataList.Count == 0
		    && TAchievementBox.Self.mUI.gameObject.activeSelf
		) {
			TAchievementBox.Self.SetActive( false );
		}
	}
}
