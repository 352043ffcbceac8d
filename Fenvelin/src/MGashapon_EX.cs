/*
 * Plays the gashapon draw. OpenUI sends a play request and starts a state machine that Update
 * advances each frame. While it waits, the request is resent after each 20-second wait, and after
 * a third wait it gives up with a timeout window. Outside code calls ShowOutResult when the server
 * answers. The next frame then refreshes the serial, sets the result icon and flies the egg to
 * mEndPos. Two light frames of 0.1 s each follow, and the result UI opens.
 */
using UnityEngine;
using TNetSDK;
//扭蛋機

public class MGashapon_EX : MonoBehaviour {

	GameObject mFlyEgg;
	GameObject mLight;
	
	Vector3 mStartPos;
	Vector3 mEndPos;

	/// <summary>
	/// States run top to bottom. The three WaitResult states count resends, and DoNothing is both
	/// the idle and the final state.
	/// </summary>
	enum GashaponWaitState
	{
		DoNothing,
		WaitResult1,
		WaitResult2,
		WaitResult3,
		GetServerResult,
		EggFly,
		ShowLightPic1,
		ShowLightPic2,
	}

	GashaponWaitState mState;

	float mCountTime;

	float mLightMaxTime = 0.1f;
	float mWaitMaxTime = 20f;

	// Use this for initialization
	public void Init () {
		mFlyEgg = Extension.GetChildGameObject(gameObject, "FlyEgg");
		mLight = Extension.GetChildGameObject(gameObject, "light");

		// The egg's launch point is captured once from its position in the scene.
		mStartPos = mFlyEgg.transform.localPosition;
		mEndPos = new Vector3(0, -48, 0);

		ResetState();


		mFlyEgg.SetActive(false);
		mLight.SetActive(false);
		SetActive(false);
	}

	void Update()
	{
		if(mState == GashaponWaitState.DoNothing)
		{
		}
		else if(mState == GashaponWaitState.WaitResult1)
		{
			mCountTime += Time.deltaTime;

			// Timeline: a send at OpenUI, a resend after 20 s, another after 40 s, and the timeout
			// at about 60 s. That makes three sends in total.
			if(mCountTime > mWaitMaxTime)
			{
				SendServerPlayGashapon();
				mCountTime = 0;
				mState = GashaponWaitState.WaitResult2;
			}
		}
		else if(mState == GashaponWaitState.WaitResult2)
		{
			mCountTime += Time.deltaTime;
			
			if(mCountTime > mWaitMaxTime)
			{
				SendServerPlayGashapon();
				mCountTime = 0;
				mState = GashaponWaitState.WaitResult3;
			}
		}
		else if(mState == GashaponWaitState.WaitResult3)
		{
			mCountTime += Time.deltaTime;
			
			if(mCountTime > mWaitMaxTime)
			{
				TPlayerData.Self.RefreshGashaponSerial();
            	TSuggestionWindow.Self.mUI.OpenGashaponTimeOut();
				CloseUI();
			}
		}
		else if(mState == GashaponWaitState.GetServerResult)
		{
			// This state lasts a single frame and only sets up the flight.
			TPlayerData.Self.RefreshGashaponSerial();
			//移動
			TGashapon.Self.SetResultIcon();
			mCountTime = 0;
			mFlyEgg.transform.localPosition = mStartPos;
			mFlyEgg.SetActive(true);
			mLight.SetActive(false);
			mState = GashaponWaitState.EggFly;
		}
		else if(mState == GashaponWaitState.EggFly)
		{
			// Moves 800 units per second. MoveTowards never overshoots, so the egg always ends
			// within 1 unit of the target.
			if((mFlyEgg.transform.localPosition - mEndPos).sqrMagnitude > 1.0f)
			{
				mFlyEgg.transform.localPosition = Vector3.MoveTowards(mFlyEgg.transform.localPosition, mEndPos, 800.0f * Time.deltaTime);	
			}
			else
			{
				mFlyEgg.SetActive(false);
				mLight.SetActive(true);

				mLight.GetComponent<UISprite>().spriteName = "toy_ac_light01";
				// The 640×960 scale is re-applied after each sprite change.
				mLight.SetLocalScale(new Vector3(640.0f, 960.0f, 0.0f));
				mState = GashaponWaitState.ShowLightPic1;
			}
		}
		else if(mState == GashaponWaitState.ShowLightPic1)
		{
			mCountTime += Time.deltaTime;

			if(mCountTime > mLightMaxTime)
			{
				mLight.GetComponent<UISprite>().spriteName = "toy_ac_light02";
				mLight.SetLocalScale(new Vector3(640.0f, 960.0f, 0.0f));
				mCountTime = 0;
				mState = GashaponWaitState.ShowLightPic2;
			}
		}
		else if(mState == GashaponWaitState.ShowLightPic2)
		{
			mCountTime += Time.deltaTime;
			
			if(mCountTime > mLightMaxTime)
			{
				// The machine stops here with the light still shown, and CloseUI hides it.
				TGashapon.Self.mResultUI.SetActive(true);
				mCountTime = 0;
			    mState = GashaponWaitState.DoNothing;
			}
		}
	}
	
	public void SetActive(bool iActive)
	{
		gameObject.SetActive(iActive);
	}	
	
	public void OpenUI()
	{
		SetActive(true);
		SendServerPlayGashapon();
		mState = GashaponWaitState.WaitResult1;
	}
	
	void SendServerPlayGashapon()
	{
		// Every retry sends the same serial and play type. The serial changes only through
		// RefreshGashaponSerial after a result or a timeout.
		TClientSendCommand.Self.Send_PlayGashapon(TPlayerData.Self.GetGashaponSerial(), TGashapon.Self.mPlayType);
	}
	
	public void CloseUI()
	{
		ResetState();
		mFlyEgg.SetActive(false);
		mLight.SetActive(false);
		SetActive(false);
	}

	public void ShowOutResult()
	{
		mState = GashaponWaitState.GetServerResult;
	}
	
	void ResetState()
	{
		mState = GashaponWaitState.DoNothing;
		mCountTime = 0;
	}
}
