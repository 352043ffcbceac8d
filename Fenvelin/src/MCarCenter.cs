/*
 * Runs the garage showroom car. LoadModels builds the player's main car and separate NPC and store
 * models under the garage object, then Init makes the main car the displayed model. Update runs a
 * per-frame state machine on whichever object mModelObj holds, and returns early while it is null,
 * which it is until Init runs. A car switch goes Rotate, then Exit, then Into, then Show: the car
 * turns to the exit heading, drives off, is rebuilt from carList at mNowCarIndex off screen, and
 * drives back in. Public methods change mNowCarIndex or swap mModelObj and set a state, and Update
 * shows the change on later frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Aperture;


public class MCarCenter : MonoBehaviour {
	public enum eCarModelSide : int {
		Front,
		Flank,
		Back,
	}

	/// <summary>
	/// Show spins the car slowly and Wait holds it until cWaitShowTime passes. Drag follows the
	/// finger. Rotate, Exit and Into carry out a car switch. DegreeFortyFive holds the car still.
	/// SellCar moves to the next car and starts a switch.
	/// </summary>
	public enum eCarModelState : int {
		Wait,
		Into,
		Show,
		Rotate,
		Exit,
		Drag,
		DegreeFortyFive,
		SellCar,
	}

	/// <summary>
	/// Degrees of yaw added each frame in Show; the step is per frame, so spin speed follows frame
	/// rate.
	/// </summary>
	const float cAngle = 0.2f;
	/// <summary>
	/// Seconds spent in Wait before spinning resumes.
	/// </summary>
	const float cWaitShowTime = 3f;

	//玩家的車子
	List<CarData> carList;

	List<Vector3> carPosList;
	
	GameObject mModelObj;
	/// <summary>
	/// Index into carList of the shown car; it is signed so ChangeCar can step below zero before
	/// wrapping.
	/// </summary>
	sbyte mNowCarIndex;	
	eCarModelState mCarModelState;
	eCarModelSide mCarModelSide;
	
	Vector3 mPreMousePos;
	
	/// <summary>
	/// The Into and Exit steps end by testing only the x of these positions, so the movement must
	/// carry the car toward smaller x.
	/// </summary>
	Vector3 mIntoPos = new Vector3(2.599487f, -0.45f, 2.019643f);
	Vector3 mShowPos = new Vector3(0.01507568f, -0.45f, 0.7479673f);
	Vector3 mExitPos = new Vector3(-1.396423f, -0.45f, 0.05339904f);
	
	//出去的角度
	Vector3 mExitAngle = new Vector3(0f, 243.8f, 0f);
	//展示的角度
	Vector3 mShowAngle = new Vector3(0f, 200f, 0f);

	RaycastHit mHit;
	float mTimer;

	byte mCarID;

	GameObject mNPCObj;
	GameObject mStoreCar;


	public bool bBalance;

	public MCarEyes mEyes;


	GameObject mMainCar;

	byte mChangeCarIndex;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (mModelObj == null) return;

		// A touch that starts on the shown car or the NPC switches to dragging, but only from Show
		// or Wait, so a car moving in or out cannot be grabbed.
		if (Input.touchCount > 0) {
			if (Input.GetTouch(0).phase == TouchPhase.Began) {
				Ray ray = MGameSystem.Self.m3DCamera.ScreenPointToRay (Input.mousePosition);
				if( Physics.Raycast( ray, out mHit, 10000 ) )
				{
					if( mHit.collider.gameObject.name == mModelObj.name || mHit.collider.gameObject.name == "NPC")
					{
						if( mCarModelState == eCarModelState.Show || mCarModelState == eCarModelState.Wait)
						{
							
							mCarModelState = eCarModelState.Drag;
						}
					}
				}
			}
		}

		// Releasing goes to Wait rather than Show, so the car stays where it was dropped for a few
		// seconds.
		if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended ) {
			if(mCarModelState == eCarModelState.Drag) {
				mCarModelState = eCarModelState.Wait;
			}
		}

		//在車子旋轉 拖曳地方等
		if(mCarModelState == eCarModelState.Wait) {	
			mTimer += Time.deltaTime;
			if(mTimer >= cWaitShowTime)  {	
				mTimer = 0f;
				mCarModelState = eCarModelState.Show;
			}
		}
		//車子進場
		else if(mCarModelState == eCarModelState.Into){
			// Moves along the car's own facing, set by LookAt in Rotate or SetMyCarInto. Once x
			// passes mShowPos.x, the car is snapped onto the show spot and the UI blocks are
			// lifted.
			mModelObj.transform.Translate(Vector3.forward * 0.04f);
			float aDif = mModelObj.transform.localPosition.x - mShowPos.x;
			if(aDif < 0) {
				mModelObj.transform.localPosition = mShowPos;
				mCarModelState = eCarModelState.Show;

				SetNextBtnmEnabled(true);
				if(TBag.Self != null){
					TBag.Self.mUI.BlockActive(false);
				}
				if(TScreenShot.Self != null){
					TScreenShot.Self.mUI.BlockActive(false);
				}

				// In a balance session the car is held still in DegreeFortyFive and the balance UI
				// is told to rotate, instead of spinning in Show.
				if(TRaceBalance.Self != null && bBalance) {
					mCarModelState = eCarModelState.DegreeFortyFive;
					TRaceBalance.Self.mUI.mState = eBalanceState.Rotate;
				}

			}
		}
		else if(mCarModelState == eCarModelState.Show){
			mModelObj.transform.Rotate(0f, cAngle, 0f);
		}
		//車子出場 ready to Exit
		else if(mCarModelState == eCarModelState.Rotate) {
			// eulerAngles.y lies in 0 to 360, so the difference steers the car 4 degrees a frame
			// until it is within 4 of 243.8. From 200 the difference is -43.8; ten steps of +4
			// reach 240, the difference is -3.8, and the next frame snaps to the exit angle.
			if(mModelObj.transform.eulerAngles.y - mExitAngle.y > 4f) {
				mModelObj.transform.Rotate(0f, -4f, 0f);

			}
			else if(mModelObj.transform.eulerAngles.y - mExitAngle.y < -4f) {
				mModelObj.transform.Rotate(0f, 4f, 0f);
			}
			else {
				mCarModelState = eCarModelState.Exit;
				mModelObj.transform.localEulerAngles = mExitAngle;
				mModelObj.transform.LookAt(TGarage.Self.mGarage.mExitObj.transform.position);
			}

		}
		else if(mCarModelState == eCarModelState.Exit){
			mModelObj.transform.Translate(Vector3.forward * 0.08f);
			float aDif = mModelObj.transform.localPosition.x - mExitPos.x;
			// Off screen, the model is re-skinned for the car now at mNowCarIndex and placed at
			// mIntoPos. No new heading is set here before the drive back in.
			if(aDif < 0) {	
				TCarAssembler.Self.mCarAssembler.ChangeAllAvatar(mModelObj, carList[mNowCarIndex]);
				mModelObj.SetLocalPostion( mIntoPos );
				mCarModelState = eCarModelState.Into;
			}
		}
		//拖曳
		else if(mCarModelState == eCarModelState.Drag) {
			// Each frame turns a fixed 9 degrees by the sign of horizontal movement since the last
			// frame: moving right gives -9, moving left gives +9, and no movement leaves the angle
			// unchanged.
			if(Input.mousePosition.x - mPreMousePos.x > 0f) {
				mModelObj.SetLocalEulerAngles(new Vector3(mModelObj.transform.localEulerAngles.x, mModelObj.transform.localEulerAngles.y - 9f
				, mModelObj.transform.localEulerAngles.z));
			}
			else if(Input.mousePosition.x - mPreMousePos.x < 0f) {
				mModelObj.SetLocalEulerAngles(new Vector3(mModelObj.transform.localEulerAngles.x, mModelObj.transform.localEulerAngles.y + 9f
				   , mModelObj.transform.localEulerAngles.z));
			}
			
			mPreMousePos = Input.mousePosition;
		}
		else if(mCarModelState == eCarModelState.DegreeFortyFive){

		}
		else if(mCarModelState == eCarModelState.SellCar){
			// SellCar lasts one frame. It picks the next car with wraparound and hands over to the
			// Rotate, Exit, Into switch.
			mCarModelState = eCarModelState.Rotate;
			mNowCarIndex++;
			if(mNowCarIndex >= carList.Count) {
				mNowCarIndex = 0;
			}

			TBag.Self.mUI.SetRaceBtnSprite();
		}
	}

	/// <summary>
	/// Coroutine that must run to its end before Update does anything, because Init sets mModelObj.
	/// It reads carList[0], so the player list needs at least one car.
	/// </summary>
	public IEnumerator LoadModels() {

		// Waits one frame before reading player data.
		yield return true;

		//玩家本身的車子list
		carList = TPlayerData.Self.mCarList;
		carPosList = new List<Vector3>();
		// Entry 0 is where the main car is placed below.
		carPosList.Add(mShowPos);
		carPosList.Add(mIntoPos);

		//給予玩家一台MainCar
		yield return MGameSystem.Self.StartCoroutine( TCarAssembler.Self.mCarAssembler.AssembleCar( carList[0], ("0") ) );
		// The assembled car is looked up as the garage child named "0"; GetRaceCarObj and
		// SetMyCarInto find it by the same name.
		mMainCar = TGarage.Self.mGarage.gameObject.GetChildGameObject("0");
		mMainCar.transform.localPosition = carPosList[0];
		mEyes = mMainCar.GetComponent<MCarEyes>();
		mMainCar.SetActive(false);

		//NPC的車子
		byte aNpcID = 99;
		CarData aNPCData = new CarData(aNpcID, 70012, 0, 0, 0, 0, 50001, 60000);
		
		yield return MGameSystem.Self.StartCoroutine( TCarAssembler.Self.mCarAssembler.AssembleCar( aNPCData, "NPC" ) );
		mNPCObj = TGarage.Self.mGarage.gameObject.GetChildGameObject("NPC");
		
		// Turns off bStart on the MCarEyes of the NPC model; the store model gets the same below,
		// and the main car's is left as is.
		mNPCObj.GetComponent<MCarEyes>().bStart = false;
		
		// Named so the raycast test in Update against "NPC" matches.
		mNPCObj.name = "NPC";
		mNPCObj.SetActive(false);
		
		// Same values as mShowPos and mShowAngle.
		mNPCObj.SetLocalPostion(new Vector3(0.01507568f, -0.45f, 0.7479673f));
		mNPCObj.SetLocalEulerAngles(new Vector3(0f, 200f, 0f));
		
		
		//商店的假模型
		CarData aStoreData = new CarData(aNpcID, 70001, 0, 0, 0, 0, 50001, 60000);
		
		yield return MGameSystem.Self.StartCoroutine( TCarAssembler.Self.mCarAssembler.AssembleCar( aStoreData, "StoreCar" ) );
		mStoreCar = TGarage.Self.mGarage.gameObject.GetChildGameObject("StoreCar");
		
		mStoreCar.GetComponent<MCarEyes>().bStart = false;
		
		mStoreCar.name = "StoreCar";
		mStoreCar.SetActive(false);
		
		mStoreCar.SetLocalPostion(new Vector3(0.01507568f, -0.45f, 0.7479673f));
		mStoreCar.SetLocalEulerAngles(new Vector3(0f, 200f, 0f));
		
		Init();
	}

	void Init() {
		// Starts hidden in Wait; SetMyCarInto or a Set*Show call makes it visible.
		mModelObj = mMainCar;
		mModelObj.SetActive(false);

		mCarModelState =  eCarModelState.Wait;
	}

	//車子左右換
	public void ChangeCar(eChangeType iChangeType) {

		// With fewer than two cars there is nothing to switch to, and the next buttons are left
		// untouched.
		if( carList.Count < 2 ) {
			return;
		}

		// Re-enabled when an Into step finishes.
		SetNextBtnmEnabled(false);

		if(mCarModelState == eCarModelState.Show || mCarModelState == eCarModelState.Wait) {
			mCarModelState = eCarModelState.Rotate;
			// Left steps forward and Right steps back, both wrapping. With three cars, index 0 and
			// Right gives -1, which wraps to 2.
			if( iChangeType == eChangeType.Left ) 
			{
				mNowCarIndex++;
				if(mNowCarIndex >= carList.Count) {
					mNowCarIndex = 0;
				}
			}
			else if(iChangeType == eChangeType.Right) {
				mNowCarIndex--;
				if(mNowCarIndex < 0) {
					mNowCarIndex = (sbyte)(carList.Count - 1);
				}
			}

			if (TBag.Self.mUI.gameObject.activeSelf) {
				TBag.Self.mUI.UpdateEquip();
				TBag.Self.mUI.SetRaceBtnSprite();
			}
		}
	}
	//車子切換成出戰車
	public void ChangeToRaceCar() {
		// The battle car is already shown, so no switch is started.
		if (mNowCarIndex == TPlayerData.Self.mBasciData.mBattleCarIndex) {
			return;
		}

		if(mCarModelState == eCarModelState.Show || mCarModelState == eCarModelState.Wait) {
			mCarModelState = eCarModelState.Rotate;

			mNowCarIndex = (sbyte)TPlayerData.Self.mBasciData.mBattleCarIndex;

			if (TBag.Self.mUI.gameObject.activeSelf) {
				TBag.Self.mUI.UpdateEquip();
				TBag.Self.mUI.SetRaceBtnSprite();
			}
		}
	}

	//當配件有換時
	public void ChangeAvatar(){
		// Re-skins the shown model from the battle car's data, not from mNowCarIndex.
		TCarAssembler.Self.mCarAssembler.ChangeAllAvatar(mModelObj, carList[TPlayerData.Self.mBasciData.mBattleCarIndex]);
	}
	//車子開關
	public void SetModeActive(bool iActive) {
		if(mModelObj != null) {
			mModelObj.SetActive(iActive);	
		}
	}

	public GameObject GetNowCarObj() {
		return mModelObj;
	}

	//透過type來拿配件的Id
	public int GetItmeIDByType(eAvatarType iType) {
	
		// Count and any type not listed give 0.
		int aItemID = 0;

		switch(iType) {
		case eAvatarType.BodyGround:
			aItemID = carList[mNowCarIndex].BodyGroundID;
			break;
		case eAvatarType.Wish:
			aItemID = carList[mNowCarIndex].WishID;
			break;
		case eAvatarType.Roof:
			aItemID = carList[mNowCarIndex].RoofID;
			break;
		case eAvatarType.Tail:
			aItemID = carList[mNowCarIndex].TailID;
			break;
		case eAvatarType.Side:
			aItemID = carList[mNowCarIndex].SideID;
			break;
		case eAvatarType.Tire:
			aItemID = carList[mNowCarIndex].TireID;
			break;
		case eAvatarType.Body:
			aItemID = carList[mNowCarIndex].BodyStickerID;
			break;
		case eAvatarType.Count:
			aItemID = 0;
			break;
		}

		return aItemID;
	}

	/// <summary>
	/// Writes straight into the CarData at mNowCarIndex; the model is not rebuilt here.
	/// </summary>
	public void SetItmeIDByType(eAvatarType iType, int iItemID) {
		switch(iType) {
		case eAvatarType.BodyGround:
			carList[mNowCarIndex].BodyGroundID = iItemID;
			break;
		case eAvatarType.Wish:
			 carList[mNowCarIndex].WishID = iItemID;
			break;
		case eAvatarType.Roof:
			 carList[mNowCarIndex].RoofID = iItemID;
			break;
		case eAvatarType.Tail:
			 carList[mNowCarIndex].TailID = iItemID;
			break;
		case eAvatarType.Side:
			 carList[mNowCarIndex].SideID = iItemID;
			break;
		case eAvatarType.Tire:
			 carList[mNowCarIndex].TireID = iItemID;
			break;
		case eAvatarType.Body:
			 carList[mNowCarIndex].BodyStickerID = iItemID;
			break;
		case eAvatarType.Count:
			break;
		}
	}

	/// <summary>
	/// Fills only a 5-slot array, in the order Wish, Roof, Tail, Side, Tire; other lengths leave
	/// the array unchanged. An index past the end of the list is first reset to 0.
	/// </summary>
	public void GetNowCarEquip(ref int[] iCarEquipAy) {

		if( mNowCarIndex >= carList.Count ) {
			mNowCarIndex = 0;
		}

		if(iCarEquipAy.Length == 5) {
			int i = 0;
			iCarEquipAy[i] = carList[mNowCarIndex].WishID; i++;
			iCarEquipAy[i] = carList[mNowCarIndex].RoofID; i++;
			iCarEquipAy[i] = carList[mNowCarIndex].TailID; i++;
			iCarEquipAy[i] = carList[mNowCarIndex].SideID; i++;
			iCarEquipAy[i] = carList[mNowCarIndex].TireID;
		}

	}

	public CarData GetNowCarData() {
		// An empty list gives null. An out-of-range index is reset to 0, so the stored index and
		// the returned car agree.
		if(carList.Count == 0) return null;
		if( mNowCarIndex >= carList.Count ) {
			mNowCarIndex = 0;
		}

		return carList[mNowCarIndex];
	}

	public CarData GetBattleCarData() {
		CarData aCardata = null;
		for (byte i = 0; i < carList.Count; i++) {
			// Compares the list position with the battle index.
			// If none match, this returns null.
			if( i == TPlayerData.Self.mBasciData.mBattleCarIndex){
				
				aCardata = carList[i];
			}
		}
		
		return aCardata;	
	}

	public GameObject GetNPCObj() {
		return mNPCObj;
	}

	public GameObject GetMainCarObj() {
		return mMainCar;
	}

	public GameObject GetStoreCar() {
		return mStoreCar;
	}

	/// <summary>
	/// Pre-increments, so the first call returns 1.
	/// </summary>
	public byte GetCarID() {
		mCarID ++;
		return mCarID;
	}

	/// <summary>
	/// Waits a frame, then appends the car to carList and an mIntoPos entry to carPosList.
	/// </summary>
	public IEnumerator CreateNewCar(CarData iData) {
		yield return true;
		carList.Add(iData);
		carPosList.Add(mIntoPos);
	}

	/// <summary>
	/// Returns false if the shown car is already the battle car. Otherwise it stores the shown car
	/// as the battle car and reports it with Send_CarSetBattleId.
	/// </summary>
	public bool SetRaceCarIndex() {
		if(TPlayerData.Self.mBasciData.mBattleCarIndex == mNowCarIndex) {
			return false;
		}

		TPlayerData.Self.mBasciData.mBattleCarIndex = (byte) mNowCarIndex;
		TClientSendCommand.Self.Send_CarSetBattleId();

		return true;
	}

	public GameObject GetRaceCarObj() {
		return TGarage.Self.mGarage.gameObject.GetChildGameObject("0");
	}

	/// <summary>
	/// True means the shown car is the battle car.
	/// </summary>
	public bool ChangeRaceBtn() {
		if(TPlayerData.Self.mBasciData.mBattleCarIndex == mNowCarIndex) {
			return true;
		}
		
		return false;
	}


	//在換NPC的時候
	public void SetNPCShow(){
		// Shows the NPC at the show spot at yaw 200 and holds it in DegreeFortyFive, where it
		// neither spins nor can be dragged.
		mModelObj.SetActive(false);
		mModelObj = mNPCObj;
		mModelObj.SetLocalPostion(mShowPos);
		mModelObj.SetActive(true);
		mModelObj.SetLocalEulerAngles(new Vector3(mModelObj.transform.localEulerAngles.x, 200f
			, mModelObj.transform.localEulerAngles.z));
		mCarModelState = eCarModelState.DegreeFortyFive;

	}

	//比賽配速完後換回來我的車
	public void SetMyCarShow() {

		// Puts the main car back on the show spot, spinning.
		mModelObj.SetActive(false);
		mModelObj = mMainCar;
		mModelObj.SetActive(true);
		mModelObj.SetLocalPostion(mShowPos);
		mCarModelState = eCarModelState.Show;
	}

	public void SetStoreCarShow() {
		// Same swap, for the store model.
		mModelObj.SetActive(false);
		mModelObj = mStoreCar;
		mModelObj.SetActive(true);
		mModelObj.SetLocalPostion(mShowPos);
		mCarModelState = eCarModelState.Show;
	}

	//剛進車庫的時候
	public void SetMyCarInto(bool iBalance) {
		// Only ever sets bBalance to true. A false argument leaves an earlier true in place, which
		// keeps Into ending in DegreeFortyFive.
		if(iBalance){
			bBalance = iBalance;
		}
	
		mModelObj.SetActive(false);
	
		// Fetches the main car by its child name, places it at mIntoPos facing the exit object,
		// and lets the Into step drive it to the show spot.
		mModelObj = TGarage.Self.mGarage.gameObject.GetChildGameObject("0");
	
		mModelObj.SetActive(true);
		mModelObj.SetLocalPostion(mIntoPos);
		mModelObj.transform.LookAt(TGarage.Self.mGarage.mExitObj.transform.position);
		mCarModelState = eCarModelState.Into;
	}

	public sbyte GetNowCarIndex(){
		return mNowCarIndex;
	}

	//賣完後切換場景
	public void SellCarModleShow(){
		// Jumps to the battle car and starts the Rotate, Exit, Into switch so the model is rebuilt
		// for it.
		mNowCarIndex = (sbyte)TPlayerData.Self.mBasciData.mBattleCarIndex;
		mCarModelState = eCarModelState.Rotate;
	}

	public void SetNextBtnmEnabled(bool iActive) {
		// Each menu is checked for null, since either may be absent.
		if(TMainMenu.Self != null){
			TMainMenu.Self.mUI.mNextBtn.gameObject.GetComponent<UIImageButton>().isEnabled = iActive;
		}

		if(TStore.Self != null)
		{
			TStore.Self.mUI.mNextCarBtn.gameObject.GetComponent<UIImageButton>().isEnabled = iActive;
		}
	}

	//拿到一個新的車子的時候给他一個可行的ID
	public byte GetNewCarID() {
		// Finds the smallest Id, counting from 0, that no car in the player's list uses. With Ids
		// 0, 1 and 3, both 0 and 1 match and 2 does not, so 2 is returned.
		byte aChcek = 0;
		bool aEnd = false;
		bool aEqual = false;
		while (!aEnd) {
			for(byte i = 0; i < TPlayerData.Self.mCarList.Count; i ++) {

				if(aChcek == TPlayerData.Self.mCarList[i].Id) {
					aEqual = true;
					break;
				}
			}

			if(aEqual) {
				aChcek++;
				aEqual = false;
				
			}
			else {
				
				aEnd = true;
			}
		}

		return aChcek;
	}

	public void SetNowCarIndex(){
		// Sets the index only; the shown model is not rebuilt and the state is unchanged.
		mNowCarIndex = (sbyte)TPlayerData.Self.mBasciData.mBattleCarIndex;
	}
	
}
