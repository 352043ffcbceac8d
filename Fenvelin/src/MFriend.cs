/*
 * Builds and runs a friend-list screen. Init wires every button to send its click back to this
 * object, and it prepares a hidden template row. UpdateFriend clones that template once for each
 * playable friend. SetFriendShow then shows or hides the rows and enables their send buttons for
 * the active tab, judged by the bAsk and bReAsk flags on the friend list shared with TPlayerData.
 * Row and grid changes only raise a flag, and LateUpdate repositions the grid once per frame.
 * SetToNext marks a server reply, which Update picks up on its next run to start the move to
 * another screen.
 */
using UnityEngine;
using System.Collections.Generic;
using Fenvelin.Network;

/// <summary>
/// The numeric values double as indices into mTabBtns, because ChangeTabBtnSprite compares each
/// button index with (int)mState.
/// </summary>
public enum eFriendUIState
{
    Roster = 0,
    Quick = 1,
}

public class MFriend : MonoBehaviour {

    public UIAtlas mAtlas;
    /// <summary>
    /// Sizes mTabBtns and bounds the loop in ChangeTabBtnSprite, so it must equal the number of
    /// eFriendUIState values.
    /// </summary>
    const byte cTabBtnCount = 2;

    /// <summary>
    /// This is the template row. Init adds UIButtonMessage and MBasicData to its Btn_Send and
    /// Btn_Visit children, so every clone made by Instantiate already carries them.
    /// </summary>
    GameObject mDragTmpObj;
    UIButtonMessage mBackBtn;
    UIButtonMessage[] mTabBtns;
    UIButtonMessage mNameBtn;
    UIButtonMessage mInvitBtn;
    UIButtonMessage mRandomBtn;
    UIButtonMessage mMailBtn;
    UIDraggablePanel mDragPanel;
    List<UIDragPanelContents> mDragItemList;
    UIGrid mDragGrid;

    /// <summary>
    /// Holds the same List instance as TPlayerData.Self.mFriendListData, so flag changes made here
    /// are visible there too.
    /// </summary>
    List<FriendData> mFriendDataList;

    Vector3 mNormalPos = new Vector3(0f, 195f, 0f);
    Vector3 mSearchPos = new Vector3(0f, 45f, 0f);

    eFriendUIState mState;
   
    string mSelectName;
    string mSelectID;
    int mSelectIndex;

    bool bAskTicket;
    /// <summary>
    /// Set after rows change and cleared in LateUpdate, which gives one Reposition call per frame
    /// however many changes happen.
    /// </summary>
    bool bGridRePos;

    /// <summary>
    /// SetToNext writes Complete here, and Update polls for it.
    /// </summary>
    eWaitServerResult mServerResult;
    public bool bUpdata;

    Material mSocialMaterial;



	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
  
        if( mServerResult == eWaitServerResult.Complete )
        {
            // Resetting to Null first makes sure the transition starts only once per server
            // result.
            mServerResult = eWaitServerResult.Null;

            
                // The coroutine runs on MGameSystem because the next line deactivates this object,
                // which would stop any coroutine hosted on it.
                MGameSystem.Self.StartCoroutine(MGameSystem.Self.MainMenuToFriend());
           
            gameObject.SetActive(false);
        }

	}

    void LateUpdate()
    {
        if (bGridRePos)
        {
            bGridRePos = false;
            mDragGrid.Reposition();
        }
    }


    /// <summary>
    /// Call this only after mAtlas is assigned, since the template buttons are given that atlas
    /// here. UpdateFriend and SetFriendShow also depend on the fields created here.
    /// </summary>
    public void Init()
    {
        mSocialMaterial = Resources.Load("Material/Pic") as Material ;
        mDragTmpObj = Extension.GetChildGameObject(gameObject, "Tmp");

        mBackBtn = Extension.GetChildGameObject(gameObject, "Btn_Back").AddComponent<UIButtonMessage>();
        mBackBtn.functionName = "OnBtnClick";
        mBackBtn.target = gameObject;
        mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;

        mTabBtns = new UIButtonMessage[cTabBtnCount];

        // Btn_Visit goes in slot 0 (Roster) and Btn_Quick in slot 1 (Quick), matching the
        // eFriendUIState values.
        int index = 0;
        mTabBtns[index] = Extension.GetChildGameObject(gameObject, "Btn_Visit").AddComponent<UIButtonMessage>();
        mTabBtns[index].functionName = "OnBtnClick";
        mTabBtns[index].target = gameObject;
        mTabBtns[index].trigger = UIButtonMessage.Trigger.OnClick;
        index++;

        mTabBtns[index] = Extension.GetChildGameObject(gameObject, "Btn_Quick").AddComponent<UIButtonMessage>();
        mTabBtns[index].functionName = "OnBtnClick";
        mTabBtns[index].target = gameObject;
        mTabBtns[index].trigger = UIButtonMessage.Trigger.OnClick;
        index++;

        mDragPanel = Extension.GetChildGameObject(gameObject, "Drag").GetComponent<UIDraggablePanel>();
        mDragGrid = Extension.GetChildGameObject(gameObject, "Drag").GetComponent<UIGrid>();
        mDragItemList = new List<UIDragPanelContents>();

        // These components go on the template rather than on each row, so clones inherit them.
        UIButtonMessage aBtnMsg = Extension.GetChildGameObject(mDragTmpObj, "Btn_Send").AddComponent<UIButtonMessage>();
        aBtnMsg.functionName = "OnSendBtnClick";
        aBtnMsg.target = gameObject;
        aBtnMsg.trigger = UIButtonMessage.Trigger.OnClick;
        aBtnMsg.gameObject.AddComponent<MBasicData>();
        Extension.SetChildSrpiteAtlas(aBtnMsg.gameObject, "Background", mAtlas);

        aBtnMsg = Extension.GetChildGameObject(mDragTmpObj, "Btn_Visit").AddComponent<UIButtonMessage>();
        aBtnMsg.functionName = "OnVisitBtnClick";
        aBtnMsg.target = gameObject;
        aBtnMsg.trigger = UIButtonMessage.Trigger.OnClick;
        aBtnMsg.gameObject.AddComponent<MBasicData>();
        Extension.SetChildSrpiteAtlas(aBtnMsg.gameObject, "Background", mAtlas);

        mMailBtn = Extension.GetChildGameObject(gameObject, "Btn_Mail").AddComponent<UIButtonMessage>();
        mMailBtn.functionName = "OnBtnClick";
        mMailBtn.target = gameObject;
        mMailBtn.trigger = UIButtonMessage.Trigger.OnClick;

        mFriendDataList = TPlayerData.Self.mFriendListData;
        mState = eFriendUIState.Roster;

        // Highlights the Roster tab to match the initial state.
        ChangeTabBtnSprite();



    }

    /// <summary>
    /// Destroys all existing rows, then works in two passes over aList, skipping entries whose
    /// bPlay is false. For example, bPlay flags [true,false,true] produce two rows named Friend0
    /// and Friend2, with MBasicData.Index set to 0 and 2.
    /// </summary>
    public void UpdateFriend(List<FriendData> aList)
    {
        for (int i = 0; i < mDragItemList.Count; i++)
        {
            Destroy(mDragItemList[i].gameObject);

        }
        mDragItemList.Clear();
        
        TSDebug.info( "Friend Clear" );

        int aCount = aList.Count;

        for (int i = 0; i < aCount; ++i)
        {
            if (aList[i].bPlay )
            {
                // Each clone starts out active, so the template itself can stay hidden.
                GameObject aItemObj = Instantiate(mDragTmpObj) as GameObject;
                aItemObj.SetActive(true);
                Extension.AddChild(mDragPanel.gameObject, aItemObj);
                Extension.SetLocalScale(aItemObj, Vector3.one);

                mDragItemList.Add(aItemObj.GetComponent<UIDragPanelContents>());

            }



        }

        // j walks the new rows, while i walks aList positions, so the two diverge after the first
        // skipped entry.
        int j = 0;
        for (int i = 0; i < aCount; ++i)
        {
            if (aList[i].bPlay )
            {
                TSDebug.info(aList[i].mName + " play = "+ aList[i].bPlay);
                GameObject aItemObj = mDragItemList[j].gameObject;

                aItemObj.name = "Friend" + i;

                // Each row gets its own material copy, so setting its mainTexture does not change
                // the picture on the other rows.
                Material mat = Instantiate(mSocialMaterial) as Material;
                GameObject aFacebookIcon = Extension.GetChildGameObject(aItemObj, "FaceBookIcon");
                aFacebookIcon.GetComponent<UITexture>().material = mat;
                aFacebookIcon.GetComponent<UITexture>().material.mainTexture = aList[i].mPicTexture;

                UIButtonMessage vistBtnMsg = Extension.GetChildGameObject(aItemObj, "Btn_Visit").GetComponent<UIButtonMessage>();
                vistBtnMsg.gameObject.GetComponent<MBasicData>().SocialID = aList[i].mID;
                // Index records the position in aList, which SetFriendShow later uses to look up
                // flags in mFriendDataList.
                vistBtnMsg.gameObject.GetComponent<MBasicData>().Index = i;
                vistBtnMsg.gameObject.GetComponent<MBasicData>().Name = aList[i].mName;
              
                UIButtonMessage sendBtnMsg = Extension.GetChildGameObject(aItemObj, "Btn_Send").GetComponent<UIButtonMessage>();
                sendBtnMsg.gameObject.GetComponent<MBasicData>().SocialID = aList[i].mID;
                UISprite aSprite = Extension.GetChildGameObject(sendBtnMsg.gameObject, "Background").GetComponent<UISprite>();

                UILabel aNameLabel = Extension.GetChildGameObject(aItemObj, "Name").GetComponent<UILabel>();
                UILabel aRaceCodeLabel = Extension.GetChildGameObject(aItemObj, "Text").GetComponent<UILabel>();
                UILabel aLoginTimeLabel = Extension.GetChildGameObject(aItemObj, "Time").GetComponent<UILabel>();

                aNameLabel.text = aList[i].mName;
                // Shows the level prefixed with "LV:", for example "LV:7".
                aRaceCodeLabel.text = "LV:" + aList[i].mLV.ToString();
                aLoginTimeLabel.text = aList[i].mLoginTime;

                j = j + 1;
            }

        }

        bGridRePos = true;

    }

   /// <summary>
   /// Returns early if Init has not run yet. In Roster every row is shown, and Send is disabled for
   /// friends already asked. In Quick only rows whose friend has bReAsk set and bAsk clear are
   /// shown.
   /// </summary>
   public void SetFriendShow()
    {
        if (mDragItemList == null || mFriendDataList == null)
        {
            return;
        }

        if (mState == eFriendUIState.Roster)
        {
            for (int i = 0; i < mDragItemList.Count; i++)
            {
                mDragItemList[i].gameObject.SetActive(true);
                // This index comes from the list passed to UpdateFriend but is used on
                // mFriendDataList, so both lists must share the same order.
                int index = Extension.GetChildGameObject(mDragItemList[i], "Btn_Visit").GetComponent<MBasicData>().Index;

                if (mFriendDataList[index].bAsk)
                {
                    Extension.GetChildGameObject(mDragItemList[i], "Btn_Send").GetComponent<UIButton>().isEnabled = false;
                }
                else
                {
                    Extension.GetChildGameObject(mDragItemList[i], "Btn_Send").GetComponent<UIButton>().isEnabled = true;
                }
    
            }
        }
        else if (mState == eFriendUIState.Quick)
        {
            for (int i = 0; i < mDragItemList.Count; i++)
            {
                int index = Extension.GetChildGameObject(mDragItemList[i].gameObject, "Btn_Visit").GetComponent<MBasicData>().Index;

                // For example, bReAsk=true with bAsk=false shows the row, while bReAsk=true with
                // bAsk=true hides it.
                if (mFriendDataList[index].bReAsk && !mFriendDataList[index].bAsk)
                {
                    mDragItemList[i].gameObject.SetActive(true);
                }
                else
                {
                    mDragItemList[i].gameObject.SetActive(false);
                }
            }
        }
        bGridRePos = true;
    }

    /// <summary>
    /// UIButtonMessage passes in the clicked button, and the switch runs on that object's name.
    /// </summary>
    void OnBtnClick( GameObject iObj)
    {
        string aName = iObj.name;

        switch (aName)
        {
            case "Btn_Visit":
                mState = eFriendUIState.Roster;
                ChangeTabBtnSprite();
                SetFriendShow();
                break;
            case "Btn_Quick":
                mState = eFriendUIState.Quick;
                ChangeTabBtnSprite();
                SetFriendShow();
                break;
            // Resets to Roster before hiding, so the next time the screen opens it starts on the
            // first tab.
            case "Btn_Back":

                TMainMenu.Self.mUI.SetState(eMainMenuState.Other);
                mState = eFriendUIState.Roster;
                ChangeTabBtnSprite();
                gameObject.SetActive(false);
                break;
            case "Btn_Mail":
                mState = eFriendUIState.Roster;
                ChangeTabBtnSprite();
               
                gameObject.SetActive(false);
                TMail.Self.SetActive(true);
                break;
        }


    }

    /// <summary>
    /// Picks sprite suffix _2 for the active tab and _1 for the others. For example, in Quick (1)
    /// the sprites are btn_C1_1 and btn_C2_2.
    /// </summary>
    void ChangeTabBtnSprite()
    {
        for (int i = 0; i < cTabBtnCount; i++)
        {
            UISprite aSprite;

            if (i == (int)mState)
            {
                aSprite = Extension.GetChildGameObject(mTabBtns[i].gameObject, "Background").GetComponent<UISprite>();
                aSprite.spriteName = "btn_C" + (i + 1).ToString() + "_2";
            }
            else
            {
                aSprite = Extension.GetChildGameObject(mTabBtns[i].gameObject, "Background").gameObject.GetComponent<UISprite>();
                aSprite.spriteName = "btn_C" + (i + 1).ToString() + "_1";
            }

        }

    }

    /// <summary>
    /// The button is disabled at once, and the first friend with a matching ID is marked bAsk.
    /// SetFriendShow then keeps that button disabled, and only then is the ticket request sent.
    /// </summary>
    void OnSendBtnClick(GameObject iObj)
    {
        iObj.GetComponent<UIButton>().isEnabled = false;
        mSelectID = iObj.GetComponent<MBasicData>().SocialID;
        TPlayerData.Self.mVisitFriendSocialID = mSelectID;

        for (int i = 0; i < mFriendDataList.Count; ++i)
        {
            if (mFriendDataList[i].mID == mSelectID)
            {
                mFriendDataList[i].bAsk = true;

                break;
            }
        }

        TClientSendCommand.Self.Send_FriendAskTicket();

    }

    /// <summary>
    /// Stores the chosen friend as the race rival and as the visited friend before the visit
    /// request is sent.
    /// </summary>
    void OnVisitBtnClick( GameObject iObj)
    {
        //visit friend
        mSelectName = iObj.GetComponent<MBasicData>().Name;
        mSelectID = iObj.GetComponent<MBasicData>().SocialID;
        mSelectIndex = iObj.GetComponent<MBasicData>().Index;

        TPlayerData.Self.mRaceData.mRivalName = mSelectName;
        TPlayerData.Self.mRaceData.mRivalUID = mSelectID;
        TPlayerData.Self.mVisitFriendSocialID = mSelectID;

        TClientSendCommand.Self.Send_FriendVisit(mSelectID);
        
    }

    void AddFriend( FriendData iData)
    {
        mFriendDataList.Add(iData);
    }

    void RemoveWaitAddFreind( FriendData iData)
    {
    }


    /// <summary>
    /// Turns the row colliders back on. It needs every row to carry a BoxCollider.
    /// </summary>
    public void AddFriendCancle()
    {
        SetAcitveDragItemBoxLollider(true);
    }

    public string GetSelectName()
    {
        return mSelectName;
    }

  
    void SetAcitveDragItemBoxLollider( bool iEnabled )
    {
        for (int i = 0; i < mDragItemList.Count; ++i)
        {
            mDragItemList[i].gameObject.GetComponent<BoxCollider>().enabled = iEnabled;
        }
    }

    /// <summary>
    /// Marks the server reply. Update reacts to it on its next run, and the loading screen is
    /// flagged to close.
    /// </summary>
    public void SetToNext()
    {
        mServerResult = eWaitServerResult.Complete;
        TLoading.Self.mLoading.bClose = true;
    }
    
    /// <summary>
    /// Turns dragging off for three or fewer rows; for example, four rows turn it on. Hidden rows
    /// in the Quick tab still count.
    /// </summary>
    public void CheckIsDrag()
    {
        if (mDragItemList.Count <= 3)
        {
            mDragPanel.enabled = false;
        }
        else
        {
            mDragPanel.enabled = true;
        }
    }
    /// <summary>
    /// Only the first matching ID is changed. The rows do not update until SetFriendShow runs
    /// again.
    /// </summary>
    public void ChangeFriendReAsk(string iFriendID)
    {

        for (int i = 0; i < mFriendDataList.Count; ++i)
        {
            if (mFriendDataList[i].mID == iFriendID)
            {
                mFriendDataList[i].bReAsk = true;

                break;
            }
        }

    }
    /// <summary>
    /// Same first-match rule as ChangeFriendReAsk. It sets bAsk, which disables Send in Roster and
    /// hides the row in Quick.
    /// </summary>
    public void SetFriendAsk(string iFriendID)
    {

        for (int i = 0; i < mFriendDataList.Count; ++i)
        {
            if (mFriendDataList[i].mID == iFriendID)
            {
                mFriendDataList[i].bAsk = true;

                break;
            }
        }

    }
}
