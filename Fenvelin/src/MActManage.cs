/*
 * Drives a two-car race view. Each frame it places the NPC car beside the player car by their
 * mileage gap. It also turns the distance reported by TMapManage into a camera-state machine that
 * starts or rewinds TCutsceneMgr cutscenes. Init must run first, because it fetches both car
 * objects and the effect sprite that Update uses. Set3DEffect shows a sprite effect on whichever
 * camera is active, Update fades and hides it, and ReCarObjToGarage hands both cars back to the
 * garage.
 */
using UnityEngine;

public class MActManage : MonoBehaviour 
{
	/// <summary>
	/// Seconds the countdown in Update starts from and restarts at whenever it runs out.
	/// </summary>
	private const float cActColdTime       		 = 0.5f;
	/// <summary>
	/// Distance sizes at which the camera moves into the first stage (7) and the second stage (14),
	/// on either side of zero.
	/// </summary>
	private const int cNormalTo1				 = 7;
	private const int c1To2						 = 14;
	private const float cEffectTime				 = 3f;
	/// <summary>
	/// The effect stays fully visible for cEffectAlphaTime seconds, then fades out until
	/// cEffectTime.
	/// </summary>
	private const float cEffectAlphaTime		 = 2f;
	
	
	public GameObject mMyCarObj;
	public GameObject mNPCObj;	
	public GameObject mEffectObj;
	
	
	private eMoveType mNowMoveType;
	private float mDistance;      
	private eCarActState mCarActState;
	/// <summary>
	/// Set on reaching a second stage, ahead or behind. The next drop from a first stage back to
	/// Normal then plays a "Re" cutscene instead of a rewind, and clears the flag.
	/// </summary>
	private bool bUseRewindRoot;
	
	private UISprite mEffectSprite;
	private bool bEffect;
	private float mTimer;
	private float mStopTime		 		  		 = cActColdTime;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if (MGameSystem.Self.bGamePlayStop)
			return;
		
		// Positive when the NPC has the higher mileage. Scaled by 0.05, a gap of 20 puts the NPC 1
		// unit further along x than the player car.
		float tempDistance = TMapManage.Self.mUI.mNPCMileage - TMapManage.Self.mUI.mMileage;

		/// NPC 移動位置調整
		mNPCObj.SetPostion(new Vector3(mMyCarObj.transform.position.x + tempDistance * 0.05f, mNPCObj.transform.position.y, mNPCObj.transform.position.z));
		
		/// 狀態切換冷卻時間
		mStopTime -= Time.deltaTime;
		if(mStopTime <= 0f)
		mStopTime = cActColdTime;
		
		mDistance = TMapManage.Self.mUI.GetDistance();
		 
		/// 玩家追 Normal = 0, NPCAhead1 = 1, NPCAhead2 = 2, NPCBehind1 = -1, NPCBehind2 = -2;	
		if (mCarActState == eCarActState.Normal && mDistance >= cNormalTo1)
		{
			if (TCutsceneMgr.Self.StartCutscene("CameraRoot/AheadRoot1"))
	        {
	            mCarActState = eCarActState.Ahead1;    
	        }
		}
		/// 玩家追 NPCAhead1 倒退動作
		else if (mCarActState == eCarActState.Ahead1 && mDistance < cNormalTo1)
		{		
			// The flag is cleared before StartCutscene is called, so if that call returns false,
			// later frames take the RewindCutscene branch.
			if (bUseRewindRoot == true)
			{
				bUseRewindRoot = false;
				if (TCutsceneMgr.Self.StartCutscene("CameraRoot/ReAheadRoot1"))
		        {
		            mCarActState = eCarActState.Normal;    
		        }
			}
			else if (TCutsceneMgr.Self.RewindCutscene())
			{
                mCarActState = eCarActState.Normal; 
			}
		}
		/// 玩家被甩 進入第二階段攝影機動作
		else if (mCarActState == eCarActState.Ahead1 && mDistance >= c1To2)
		{
			if (TCutsceneMgr.Self.StartCutscene("CameraRoot/AheadRoot2"))
	        {
	            mCarActState = eCarActState.Ahead2;    
				bUseRewindRoot = true;
	        }
		}
		/// 玩家被甩 進入第二階段的倒退動作
		else if (mCarActState == eCarActState.Ahead2 && mDistance < c1To2)
		{
			if (TCutsceneMgr.Self.RewindCutscene())
			{
				mCarActState = eCarActState.Ahead1;
			}
		}
		
		/// 玩家追 進入攝影機動作 返回試剖可能會與NPCAhead1 衝突
		else if (mCarActState == eCarActState.Normal && mDistance <= -cNormalTo1)
		{
			if (TCutsceneMgr.Self.StartCutscene("CameraRoot/BehindRoot1"))
	        {
	            mCarActState = eCarActState.Behind1;    
	        }
		}
		/// 玩家追 倒退動作
		else if (mCarActState == eCarActState.Behind1 && mDistance > -cNormalTo1)
		{
			if (bUseRewindRoot == true)
			{
				bUseRewindRoot = false;
				if (TCutsceneMgr.Self.StartCutscene("CameraRoot/ReBehindRoot1"))
		        {
		            mCarActState = eCarActState.Normal;    
		        }
			}
			else if (TCutsceneMgr.Self.RewindCutscene())
			{
                mCarActState = eCarActState.Normal; 
			}
		}
		/// 玩家被追甩 進入第二階段攝影機動作
		else if (mCarActState == eCarActState.Behind1 && mDistance <= -c1To2)
		{
			if (TCutsceneMgr.Self.StartCutscene("CameraRoot/BehindRoot2"))
	        {
	            mCarActState = eCarActState.Behind2;    
				bUseRewindRoot = true;
	        }
		}
		/// 玩家被追甩 進入第二階段的倒退動作
		else if (mCarActState == eCarActState.Behind2 && mDistance > -c1To2)
		{
			if (TCutsceneMgr.Self.RewindCutscene())
			{
				mCarActState = eCarActState.Behind1;
			}
		}
		
		if (bEffect == true)
		{
			mTimer += Time.deltaTime;
			if (mTimer >= cEffectAlphaTime)
			{
				// The alpha of 1 set by Set3DEffect holds until the timer reaches 2. At 2.5 the
				// alpha is 3 - 2.5 = 0.5, and at 3 the effect is hidden and the timer reset.
				mEffectSprite.alpha = cEffectTime - mTimer;
				if (mTimer >= cEffectTime)
				{
					bEffect 					= false;
					mTimer 						= 0f;
					mEffectSprite.alpha 		= 0f;
					mEffectObj.SetActive(false);
				}
			}
		}
	}
	
	public void Init()
	{
		// Both cars come from TCarAssembler's car center. Each is detached from its current parent
		// and put under this object at scale 2 with a 270 degree yaw. The NPC sits at a different
		// local z from the player car.
		mMyCarObj 		= TCarAssembler.Self.mCarCenter.GetRaceCarObj();
		mMyCarObj.SetActive(true);
		mMyCarObj.transform.parent = null;
		gameObject.AddChild(mMyCarObj);
		mMyCarObj.SetLocalPostion(new Vector3(0.1900024f,0.07081151f,0.3254466f));
		mMyCarObj.SetLocalEulerAngles(new Vector3(0f,270f,0f));
		mMyCarObj.SetLocalScale(new Vector3(2f,2f,2f));
		
		mNPCObj 		= TCarAssembler.Self.mCarCenter.GetNPCObj();
		mNPCObj.SetActive(true);
		mNPCObj.transform.parent = null;
		gameObject.AddChild(mNPCObj);
		mNPCObj.SetLocalPostion(new Vector3(0.1900024f,0.07081151f,-0.02947102f));
		mNPCObj.SetLocalEulerAngles(new Vector3(0f,270f,0f));
		mNPCObj.SetLocalScale(new Vector3(2f,2f,2f));
		
		PlayerCarAni();
		
		// Only Normal changes anything here, by zeroing mDistance. Ahead1 keeps its value, and
		// every other state just logs.
		switch (mCarActState)
		{
			case eCarActState.Normal: 
				mDistance = 0;
				break;
			case eCarActState.Ahead1:
				break;
	
			default: 
				Debug.Log("Default CarState");  
				break;
		}
		
		// The effect is taken from this object's children, moved under the 3D camera at 1/1000
		// scale and kept hidden until Set3DEffect. mEffectSprite is cached here because Update
		// fades it.
		mEffectObj = gameObject.GetChildGameObject("3DEffect");
		mEffectObj.transform.parent = null;
		MGameSystem.Self.m3DCamera.gameObject.AddChild(mEffectObj);
		mEffectObj.SetLocalPostion(new Vector3(0.00002380861f, -2.826064e-07f, 0.2184972f));
		mEffectObj.SetLocalScale(new Vector3(0.001f, 0.001f, 0.001f));
		mEffectObj.SetEulerAngles(Vector3.zero);
		mEffectSprite = mEffectObj.GetChildGameObject("Sprite").GetComponent<UISprite>();
		
		mEffectObj.SetActive(false);
	}
   
	public void NPCMove(eMoveType iMoveType)
	{		
		mNowMoveType = iMoveType;
	}
	
	public void Set3DEffect(e3DEffectType iType)
	{
		bEffect 						= true;
		mTimer							= 0f;
		UISpriteAnimation tempAni 		= mEffectObj.GetChildGameObject("Sprite").GetComponent<UISpriteAnimation>();
		mEffectObj.transform.parent 	= null;
		// The effect follows the active camera: the 3D camera when it is active, otherwise the
		// camera inside the cutscene's active root. If neither is active, the effect stays with no
		// parent.
		if (MGameSystem.Self.m3DCamera.gameObject.activeSelf)
		{
			MGameSystem.Self.m3DCamera.gameObject.AddChild(mEffectObj);
		}
		else if (TCutsceneMgr.Self.mCutsceneUI.mActiveCRObj.activeSelf)
		{
			mEffectObj.transform.parent = null;
			TCutsceneMgr.Self.mCutsceneUI.mActiveCRObj.GetComponentInChildren<Camera>().gameObject.AddChild(mEffectObj);
		}
		mEffectSprite.alpha				= 1f;
		mEffectObj.SetActive(true);

		
		// The sprite animation plays frames whose names start with the enum name, such as "Ice".
		// NULL keeps the previous loop and frame-rate settings, and Reset restarts from the first
		// frame.
		tempAni.namePrefix = iType.ToString();
		switch (iType)
		{
			case e3DEffectType.NULL:
				break;
			case e3DEffectType.Ice:
           		tempAni.loop = false;
				tempAni.framesPerSecond   = 5;
				break;
			case e3DEffectType.Doro:
				tempAni.loop = false;
				tempAni.framesPerSecond   = 25;
				break;
			case e3DEffectType.SpeedUp:
				tempAni.loop = true;
				tempAni.framesPerSecond   = 15;
				break;
		}		
		tempAni.Reset();
	}
	
	public void ReCarObjToGarage()
	{
		mMyCarObj.transform.parent = null;
		TGarage.Self.mGarage.gameObject.AddChild(mMyCarObj);
		// Scale 7 matches the garage scale MCarAssembler gives newly built cars. Setting bInGame
		// to false takes each car out of in-race animation.
		mMyCarObj.transform.localScale = new Vector3(7,7,7);
		mMyCarObj.GetComponent<MMeshAni>().bInGame = false;
		
		mNPCObj.transform.parent = null;
		TGarage.Self.mGarage.gameObject.AddChild(mNPCObj);
		mNPCObj.transform.localScale = new Vector3(7,7,7);
		mNPCObj.GetComponent<MMeshAni>().bInGame = false;
		mNPCObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Run);
		mNPCObj.GetComponent<MMeshAni>().StopAnimation();
	}
	
	public void ReCarPos()
	{
		// Only ESCAPE and PURSUE move the NPC. With tempScale 0.1, ESCAPE at player mileage 5 puts
		// the NPC at x 0.19 + 0.5 = 0.69, and PURSUE at NPC mileage 5 puts it at 0.19 - 0.5 =
		// -0.31.
		float tempScale = 0.1f;
		if (TMapManage.Self.mUI.mMapMission.mMissionMode == eMissionMode.ESCAPE)
		{
			mNPCObj.SetLocalPostion(new Vector3(0.1900024f + TMapManage.Self.mUI.mMileage * tempScale,0.07081151f,-0.02947102f));
		}
		if (TMapManage.Self.mUI.mMapMission.mMissionMode == eMissionMode.PURSUE)
		{
			mNPCObj.SetLocalPostion(new Vector3(0.1900024f - TMapManage.Self.mUI.mNPCMileage * tempScale,0.07081151f,-0.02947102f));
		}
	}
	
	public void PlayerCarAni()
	{
		// Called from Init once both cars are parented. It flags each car as in game and starts
		// its Run animation.
		mMyCarObj.GetComponent<MMeshAni>().bInGame = true;
		mMyCarObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Run);
		
		mNPCObj.GetComponent<MMeshAni>().bInGame = true;
		mNPCObj.GetComponent<MMeshAni>().PlayAnimation(eCarAniType.Run);
	}
}
