/*
 * Runs the pre-race countdown and the end-of-race result screen on one sprite. After
 * ClickReadyBtn, Update steps once per second through "3", "2", "1" and "go", then hides the
 * sprite, resumes gameplay and switches from this panel to the car assembler. RaceEnd shows
 * "Victory" or "Lose" and pauses gameplay. One second later Update sends the race result to the
 * server once and moves the game to the balance state. SetToNext sets a flag that makes the next
 * Update start the RaceToBalance coroutine.
 */
using System;

using UnityEngine;

public class MInverse : MonoBehaviour {

    const float cInverseTime = 4f;
    const float cFadeOutTime = 1;
	public UISprite mInversePic;
    public eRaceState mRaceState = eRaceState.RS_Ready;

    public UIButtonMessage mReadyBtn;

    public bool bStartInverse = false;
    /// <summary>
    /// Countdown step: 1 to 3 show the digits 3 to 1, 4 shows "go", and 5 ends the countdown.
    /// </summary>
    private byte mCount = 1;
    private float mTimer = 0;
    private string mGoPicName = "go";
    private bool bEnd = false;

    AudioSource mAudioSource;

    /// <summary>
    /// Set by SetToNext and checked at the start of the next Update, so the balance coroutine
    /// starts on the main update loop.
    /// </summary>
    private eWaitServerResult mServerResult;

	// Use this for initialization
	void Start ()
    {
	}

    // Update is called once per frame
    void Update()
    {
        if (mServerResult == eWaitServerResult.Complete)
        {
            mServerResult = eWaitServerResult.Null;
            MGameSystem.Self.StartCoroutine(MGameSystem.Self.RaceToBalance());
            mRaceState = eRaceState.RS_Null;
        }
        if (bStartInverse == true)
        {
            mTimer += Time.deltaTime;
            if (mRaceState == eRaceState.RS_Ready)
            {
                // Each tick resets the timer, so the steps are about one second apart.
                if (mTimer >= 1)
                {
                    mTimer = 0;
                    if (mCount < 4)
                    {
                        // For example, mCount 1 shows sprite "3", 2 shows "2" and 3 shows "1",
                        // with a sound effect and the AudioSource played for each.
                        byte aCountDown = (byte)(4 - mCount);
                        mInversePic.spriteName = aCountDown.ToString();
                        MGameSystem.Self.mMusic.AddSE("sound_race01");
                        mAudioSource.Play();
                    }
                    else if (mCount == 4)
                    {
                        mInversePic.spriteName = mGoPicName;
                        MGameSystem.Self.mMusic.AddSE("sound_race02");
                        mAudioSource.Play();
                    }
                    else if (mCount > 4)
                    {
                        //倒數結束
                        mRaceState = eRaceState.RS_Null;
                        bStartInverse = false;
                        // Set to 0 and then incremented to 1 below, so a later countdown starts
                        // again from "3".
                        mCount = 0;
                        mInversePic.gameObject.SetActive(false);
                        MGameSystem.Self.bGamePlayStop = false;
                        TInverse.Self.SetActive(false);
                        TCarAssembler.Self.SetActive(true);

                        //引擎起動
                        MGameSystem.Self.mMusic.AddSE("sound_eng02");
                    }
					
					mInversePic.MakePixelPerfect();

                    mCount++;
                }
            }
            else if (mRaceState == eRaceState.RS_Lose || mRaceState == eRaceState.RS_Victory)
            {
                // The countdown's last tick left the timer at 0, so this one-second delay counts
                // from RaceEnd; bEnd makes sure the result is sent only once.
                if (mTimer >= 1 && bEnd == false)
                {
					TFadeBlack.Self.mUI.StartFadeOut();

                    // Result byte 1 is a win and 0 a loss. PVE also sends the car ID, race time
                    // and coins, while PVP sends the rival's UID and coins.
                    byte aResult = 0;
                    if (mRaceState == eRaceState.RS_Victory)
                        aResult = 1;
                    byte aCarID = TPlayerData.Self.mCarList[TPlayerData.Self.mBasciData.mBattleCarIndex].Id;
                    if (TPlayerData.Self.mRaceData.mRaceType == eRaceType.PVE)
                        TClientSendCommand.Self.Send_GameEnd(aResult, aCarID, TMissionData.Self.SearchDataByIndex(TPlayerData.Self.mRaceData.mMissionIndex).Index, TPlayerData.Self.mRaceData.mTime, TPlayerData.Self.mRaceData.mCoinCount);
                    else if (TPlayerData.Self.mRaceData.mRaceType == eRaceType.PVP)
                        TClientSendCommand.Self.Send_PvpGameEnd(TPlayerData.Self.mRaceData.mRivalUID, aResult, TMissionData.Self.SearchDataByIndex(TPlayerData.Self.mRaceData.mMissionIndex).Index, TPlayerData.Self.mRaceData.mCoinCount);

					TFadeBlack.Self.mUI.StartFadeOut();
					MGameSystem.Self.StartCoroutine(TCutsceneMgr.Free());
                    MGameSystem.Self.Set3DCameraActive(false);
                    MGameSystem.Self.mGameState = eGameState.GS_BALANCE;
                    bEnd = true;

                    bStartInverse = false;
                }
            }
        }
	}

	public void Init ()
	{
        mRaceState = eRaceState.RS_Ready;

        mInversePic = this.gameObject.GetChildGameObject("Pic").GetComponent<UISprite>();
        mInversePic.gameObject.SetActive(false);
        // The button calls a method by name on this object, so functionName must match the
        // ClickReadyBtn method.
        mReadyBtn = this.gameObject.GetChildGameObject("ReadyBtn").AddComponent<UIButtonMessage>();
        mReadyBtn.functionName = "ClickReadyBtn";
        mReadyBtn.target = this.gameObject;
        mReadyBtn.trigger = UIButtonMessage.Trigger.OnClick;
        // The prefab root must carry an AudioSource, which is used for the countdown ticks.
        mAudioSource = gameObject.GetComponent<AudioSource>();
        mAudioSource.loop = false;
        mAudioSource.volume = 0.5f;
	}
	
	public void Free()
	{
		Destroy(this.gameObject);
	}

    public void ClickReadyBtn()
    {
        mReadyBtn.gameObject.SetActive(false);
        mInversePic.gameObject.SetActive(true);
        bStartInverse = true;
    }

    //比賽結束
    public void RaceEnd(eRaceState iRaceState)
    {
		// Clears screen effects and particles, shows the result sprite, and restarts the Update
		// loop in the Lose or Victory state.
		TSpAni3dData.Self.mScreenFXManager.closeScreenFX();
		MGameSystem.Self.StartCoroutine(TParticleMgr.Free());
        this.gameObject.SetActive(true);
        mRaceState = iRaceState;
        if(mRaceState == eRaceState.RS_Victory)
        {
            mInversePic.spriteName = "Victory";
			mInversePic.MakePixelPerfect();
        }
        else if (mRaceState == eRaceState.RS_Lose)
        {
            mInversePic.spriteName = "Lose";
			mInversePic.MakePixelPerfect();
        }

        // Keeps the sprite's x and y and sets its z to -300.
        mInversePic.gameObject.SetLocalPostion(new Vector3(mInversePic.gameObject.transform.localPosition.x, mInversePic.gameObject.transform.localPosition.y, -300f));
        mInversePic.gameObject.SetActive(true);
        bStartInverse = true;
        // Pauses gameplay; the countdown's end is what clears this flag.
        MGameSystem.Self.bGamePlayStop = true;

        MGameSystem.Self.mMusic.AddSE("sound_eng01");
    }


    public void SetToNext()
    {
        // Only records completion; the coroutine starts in Update.
        mServerResult = eWaitServerResult.Complete;
    }
}
