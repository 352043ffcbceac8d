/*
 * Runs a garage screenshot screen with three panels, switched by SetState: the shot panel with a
 * draggable list of backgrounds, the push panel shown after a capture, and the finish panel shown
 * after sharing. InitDrag fills the list with one clone of a template per sprite in mScreenAtlas,
 * and clicking a clone passes its name to the garage as the 3D background. A capture renders the
 * 3D camera into a render texture and reads a horizontal band from it. The PNG is written both to
 * a numbered file under the photo album path and to a fixed temporary file that sharing uses,
 * while PhotosNum.sav keeps the numbering across runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Fenvelin.Network;

public class MScreenShot : MonoBehaviour 
{
	const float cFadeTotleTime 	= 3.0f;
	/// <summary>
	/// Subfolder joined directly onto the album path, hence the slashes on both sides.
	/// </summary>
	const string cFileName 		= "/FunkyRacer/";

	/// <summary>
	/// Counter file in persistent data that holds the number of the last saved image.
	/// </summary>
	const string cPhotosSav		= "PhotosNum.sav";

	public	UIAtlas						mScreenAtlas;
	public	UIAtlas						mBtnAtlas;
	private UIDraggablePanel			mDragPanel;
	private List<GameObject>			mDragItemList;
	private	UIGrid						mDragGrid;
	private GameObject					mPushPanel;
	private GameObject					mShotPanel;
	private GameObject					mFinishPanel;
	/// <summary>
	/// Overlay toggled by BlockActive; switching cars turns it on.
	/// </summary>
	public	GameObject					mBlockObj;

	private	UIButtonMessage				mBtn_Back;
	private	UIButtonMessage				mBtn_Shot;
	private	UIButtonMessage				mBtn_Next;
	private UIButtonMessage				mBtn_Done;
	private UIButtonMessage				mBtn_Share;
	private UIButtonMessage				mBtn_Finish;
	private UILabel						mPathLabel;
	private UILabel						mPushTitleLabel;
	private	UILabel						mFinishLabel;
	/// <summary>
	/// Which panel is shown; it changes only through SetState.
	/// </summary>
	private eScreenShotState			mState;

	/// <summary>
	/// Album file written by the latest capture.
	/// </summary>
	private	string						mPushImagePath;
	/// <summary>
	/// Fixed path that every capture overwrites; the share button posts this file.
	/// </summary>
	private	string						mTmpImagePath;
	
	// Use this for initialization
	void Start () 
	{
	}
	/// <summary>
	/// mBtnAtlas and mScreenAtlas must be set first, since the button backgrounds and the drag list
	/// use them. Panels are found by child name, the push and finish panels start hidden, and every
	/// button is wired to a handler on this object.
	/// </summary>
	public void	Init()
	{
		mDragItemList		= new List<GameObject>();

		mFinishPanel		= Extension.GetChildGameObject(gameObject,	"FinishPanel");
		mFinishPanel.SetActive(false);
		mPushPanel			= Extension.GetChildGameObject(gameObject,	"PushPanel");
		mPushPanel.SetActive(false);
		mShotPanel			= Extension.GetChildGameObject(gameObject,	"ShotPanel");
		mBlockObj			= Extension.GetChildGameObject(gameObject,	"Block");
		mDragPanel			= Extension.GetChildGameObject(mShotPanel,	"Drag").GetComponent<UIDraggablePanel>();
		mDragGrid			= Extension.GetChildGameObject(mShotPanel,	"Drag").GetComponent<UIGrid>();

		mBtn_Back			= Extension.GetChildGameObject(gameObject,	"Btn_Back").AddComponent<UIButtonMessage>();
		mBtn_Back.trigger	= UIButtonMessage.Trigger.OnClick;
		mBtn_Back.target	= gameObject;
		mBtn_Back.functionName = "OnBackBtnClick";

		mBtn_Shot			= Extension.GetChildGameObject(mShotPanel,	"Btn_Shot").AddComponent<UIButtonMessage>();
		mBtn_Shot.trigger	= UIButtonMessage.Trigger.OnClick;
		mBtn_Shot.target	= gameObject;
		mBtn_Shot.functionName = "OnShotBtnClick";
		
		mBtn_Next			= Extension.GetChildGameObject(mShotPanel,	"Btn_Next").AddComponent<UIButtonMessage>();
		mBtn_Next.trigger	= UIButtonMessage.Trigger.OnClick;
		mBtn_Next.target	= gameObject;
		mBtn_Next.functionName = "OnNextBtnClick";

		mBtn_Done			= Extension.GetChildGameObject(mPushPanel,	"Btn_Done").AddComponent<UIButtonMessage>();
		mBtn_Done.trigger	= UIButtonMessage.Trigger.OnClick;
		mBtn_Done.target	= gameObject;
		mBtn_Done.functionName = "OnDoneBtnClick";
		Extension.SetChildSrpiteAtlas(mBtn_Done.gameObject, "Background", mBtnAtlas);
		
		mBtn_Share			= Extension.GetChildGameObject(mPushPanel,	"Btn_Share").AddComponent<UIButtonMessage>();
		mBtn_Share.trigger	= UIButtonMessage.Trigger.OnClick;
		mBtn_Share.target	= gameObject;
		mBtn_Share.functionName = "OnShareBtnClick";
		Extension.SetChildSrpiteAtlas(mBtn_Share.gameObject, "Background", mBtnAtlas);

		mBtn_Finish			= Extension.GetChildGameObject(mFinishPanel, "Btn_Finish").AddComponent<UIButtonMessage>();
		mBtn_Finish.trigger	= UIButtonMessage.Trigger.OnClick;
		mBtn_Finish.target	= gameObject;
		mBtn_Finish.functionName = "OnFinishBtnClick";
		Extension.SetChildSrpiteAtlas(mBtn_Finish.gameObject, "Background", mBtnAtlas);
		
		mPathLabel			= Extension.GetChildGameObject(mPushPanel, "PushLabel").GetComponent<UILabel>();
		mPathLabel.gameObject.SetActive(false);

		mPushTitleLabel		= Extension.GetChildGameObject(mPushPanel, "PushTitleLabel").GetComponent<UILabel>();
		mFinishLabel		= Extension.GetChildGameObject(mFinishPanel, "FinishLabel").GetComponent<UILabel>();
		mFinishLabel.text	= TLanguageMgr.GetString(eStrEnum.FB_IMAGE_PUSH_FINISH);

		mTmpImagePath		= Application.persistentDataPath + "/TmpImage.png";
		InitDrag();
	}
	/// <summary>
	/// Activates the hidden template so its clones start active and clones it once per atlas
	/// sprite. Each clone is named after its sprite so OnDragItmeClick can use the name, then the
	/// grid is laid out and the template hidden again.
	/// </summary>
	private void InitDrag()
	{
		GameObject aTmpObj			= Extension.GetChildGameObject(mShotPanel, "Tmp");
		aTmpObj.SetActive(true);
		UIButtonMessage aBtn		= aTmpObj.AddComponent<UIButtonMessage>();
		aBtn.trigger				= UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = "OnDragItmeClick";
		Extension.SetChildSrpiteAtlas(aBtn.gameObject, "Background", mScreenAtlas);	
		
		GameObject aReadyObj		= null;
		string aSpriteName			= null;
		for (int iRecord=0,aMaxRecord=mScreenAtlas.spriteList.Count; iRecord<aMaxRecord; iRecord++) 
		{
			aReadyObj = Instantiate(aTmpObj)as GameObject;
			mDragPanel.gameObject.AddChild(aReadyObj);
			aSpriteName			= mScreenAtlas.spriteList[iRecord].name;
			aReadyObj.name					= aSpriteName;
			aReadyObj.	SetLocalScale(Vector3.one);
			Extension.GetChildGameObject(aReadyObj, "Background").GetComponent<UISprite>().spriteName = aSpriteName;
			mDragItemList.Add(aReadyObj);
		}
		mDragGrid.Reposition();
		aTmpObj.SetActive(false);
	}
	// Update is called once per frame
	void Update () 
	{
	}
	void OnBackBtnClick(GameObject iObj)
	{
		// From the shot panel, back resets the garage car view, hides this screen and shows the
		// bag and car info; from the push panel it returns to the shot panel.
		if(mState == eScreenShotState.ScreenShot)
		{
			TGarage.Self.mGarage.MyCarScreen();
			
			gameObject.SetActive(false);
			TBag.Self.SetActive(true);
			TCarInfo.Self.SetActive(true);
		}
		else if(mState == eScreenShotState.ScreenPush)
		{
			SetState(eScreenShotState.ScreenShot);
		}
	}
	void OnShotBtnClick(GameObject iObj)
	{
		// The capture runs at the end of the frame, after the panel switch below has already been
		// requested.
		MGameSystem.Self.StartCoroutine(ScreenShot());
		SetState(eScreenShotState.ScreenPush);
	}
	void OnNextBtnClick(GameObject iObj)
	{
		// Switching needs more than one car, the same test SetNextBtnActive uses to show the
		// button; the block overlay goes on before the change.
		if(TPlayerData.Self.mCarList.Count > 1)
		{
			BlockActive(true);
			TCarAssembler.Self.mCarCenter.ChangeCar(eChangeType.Left);
			TCarInfo.Self.mInfo.SetMyInfo();	
		}
	}
	void OnDoneBtnClick(GameObject iObj)
	{
		SetState(eScreenShotState.ScreenShot);
	}
	void OnFinishBtnClick(GameObject iObj)
	{
		SetState(eScreenShotState.ScreenShot);
	}
	void OnShareBtnClick(GameObject iObj)
	{

		// Social type 1 posts the temporary image and shows the finish panel. Type 0 opens a
		// yes/no window whose answers map to cancel and social bind, and any other value does
		// nothing.
		if(TPlayerData.Self.mPlayerAccountData.mSocialType == 1)
		{
			TFBLogin.FBPushImage(mTmpImagePath);
			SetState(eScreenShotState.ScreenFinish);
		}
		else if(TPlayerData.Self.mPlayerAccountData.mSocialType == 0)
		{
			TSuggestionWindow.Self.mUI.OpenWindows(eWindowType.YNBox, eSuggestionFunction.ShotCancle, eSuggestionFunction.ShotSocialBind,TLanguageMgr.GetString(eStrEnum.ScreenShotMessage));
		}
	}
	void OnDragItmeClick(GameObject iObj)
	{
		// The item's name is its sprite name, set in InitDrag.
		TGarage.Self.mGarage.Set3DBackGround(iObj.name);
	}	
	/// <summary>
	/// Shows exactly one of the three panels; the back button is visible only in the shot state.
	/// </summary>
	void SetState(eScreenShotState iState)
	{
		mState = iState;
		if(mState == eScreenShotState.ScreenShot)
		{
			mShotPanel.SetActive(true);		
			mPushPanel.SetActive(false);
			mFinishPanel.SetActive(false);
			mBtn_Back.gameObject.SetActive(true);
		}
		else if(mState == eScreenShotState.ScreenPush)
		{
			mShotPanel.SetActive(false);		
			mPushPanel.SetActive(true);
			mFinishPanel.SetActive(false);
			mBtn_Back.gameObject.SetActive(false);
		}
		else if(mState == eScreenShotState.ScreenFinish)
		{
			mShotPanel.SetActive(false);		
			mPushPanel.SetActive(false);
			mFinishPanel.SetActive(true);
			mBtn_Back.gameObject.SetActive(false);
		}
	}
	public void SetNextBtnActive()
	{
		if(TPlayerData.Self.mCarList.Count > 1)
		{
			mBtn_Next.gameObject.SetActive(true);	
		}
		else
		{
			mBtn_Next.gameObject.SetActive(false);	
		}
	}
	public	void	BlockActive(bool ibool)
	{
		mBlockObj.SetActive(ibool);	
	}
	/// <summary>
	/// Waits for the end of the frame and renders the 3D camera into a screen-sized render texture.
	/// It then reads a band of height Screen.height/2 minus the shelter deviation, starting at
	/// Screen.height/2 minus half the deviation. Example: 1280x720 with deviation 40 gives a
	/// 1280x320 texture read from y 340.
	/// </summary>
	IEnumerator ScreenShot() 
	{
		yield return new WaitForEndOfFrame();
		Shader aShaderl 			= Shader.Find ("Diffuse");
		Material aMaterial			= new Material(aShaderl);
		int aWidth					= Screen.width;
		int aHeight					= Screen.height;
		int aDeviation				= (int)TShelter.Self.mShelterUI.mDeviation;

		RenderTexture aRT			= new RenderTexture (aWidth, aHeight, 24);
		// The camera targets the render texture only for this one render and is pointed back at
		// the screen right after the read.
		MGameSystem.Self.m3DCamera.targetTexture = aRT;

		Texture2D aTex				= new Texture2D (aWidth, aHeight/2-aDeviation, TextureFormat.RGB24, false);
		MGameSystem.Self.m3DCamera.Render();

		RenderTexture.active		= aRT;

		aTex.ReadPixels (new Rect (0, aHeight/2 - aDeviation/2, aWidth, aHeight/2 - aDeviation) , 0, 0, true);
		RenderTexture.active		= null;
		MGameSystem.Self.m3DCamera.targetTexture = null;

		// PNG bytes are taken before Compress, so the files get the uncompressed pixels.
		byte[] imagebytes			= aTex.EncodeToPNG();
		aTex.Compress(false);
		aMaterial.mainTexture		= aTex;

		string aSavePath			= FenvelinPlugin.Self.GetPhotoAlbumPath();
		// Creates the subfolder on first use.
		if( !Directory.Exists(aSavePath + cFileName) )  
		{  
			TSDebug.info("no Directory!! Create Directroy!");
			Directory.CreateDirectory(aSavePath + cFileName);
		}
		// Advances the stored counter, so images are named FR_Image_1.png, FR_Image_2.png and so
		// on.
		int aIndex					= ReadSavedData();
		string aFilesName			= "FR_Image_" + aIndex.ToString() + ".png";
		mPushImagePath				= aSavePath + cFileName + aFilesName;
		
		TSDebug.info(mPushImagePath);
		File.WriteAllBytes(mPushImagePath,imagebytes );


		File.WriteAllBytes(mTmpImagePath,imagebytes);
		mPushTitleLabel.text		= TLanguageMgr.GetString(eStrEnum.ScreenShotSaveMessage);
		// Destroys the render texture, texture and material created for this capture.
		Destroy(aRT);
		Destroy(aTex);	
		Destroy(aMaterial);
		
	}
	/// <summary>
	/// Reads the last image number, stores it plus one and returns the new value: a file holding 4
	/// returns 5 and then holds 5. With no file it writes 1 and returns 1.
	/// </summary>
	public int ReadSavedData()
	{
		string aSaveFilePath		= Application.persistentDataPath + "/" + cPhotosSav;

		if (File.Exists(aSaveFilePath))
		{
			FileStream aFileStream	= new FileStream(Application.persistentDataPath + "/" + cPhotosSav, FileMode.Open);
			BinaryReader aStillSave	= new BinaryReader(aFileStream);
			int aData 				= aStillSave.ReadInt32();
			aStillSave.Close();
			aFileStream.Close();
			aData 					= aData + 1;
			WriteSavedData(aData);
			return aData;
		}
		else
		{
			WriteSavedData(1);
			return 1;
		}
	}

	public void WriteSavedData(int iCount)
	{
		// FileMode.Create replaces any existing file, so the file holds just the one Int32.
		FileStream aFileStream		= new FileStream(Application.persistentDataPath + "/" + cPhotosSav,FileMode.Create);
		BinaryWriter aStillSaveBW	= new BinaryWriter (aFileStream);
		
		aStillSaveBW.Write(iCount);
		aStillSaveBW.Close();
		aFileStream.Close();
	}
}
