/*
 * Drives a seven-slot daily reward panel. Init must run after mAtlas is set. It wires the button
 * handlers, sets each slot's icon and seal sprite from TPlayerData.Self.mDailyStateList, and
 * stores the slot's index, item ID and state code in an MBasicData component on the slot.
 * OnItemBtnClick reads that stored state: only a slot in state 0 opens the TDaily ask dialog for
 * that day. RefreshSeal re-applies all states at once. DoResign only sets a flag, so Update calls
 * RefreshIcon on the next frame and greys every slot now in state 2. DailyState holds one slot's
 * item ID and state code.
 */
using UnityEngine;

public class MDaily : MonoBehaviour
{
    public UIAtlas mAtlas;
    private UIButtonMessage mXBtn;
    /// <summary>
    /// Index of the slot in state 3. It stays 255 if Init finds no such slot, and then the
    /// future-day check below hides nothing, because no index from 0 to 6 exceeds 255.
    /// </summary>
    private byte TodayIndex = 255;
    private enum DailyUIState
    {
        DoNothing,
        Refresh,
    }

    /// <summary>
    /// Starts as DoNothing. Only DoResign sets Refresh, and Update puts it back after one refresh.
    /// </summary>
    private DailyUIState mState;

    public MDaily()
    {

    }

    public void Init()
    {
        UISprite aSprite = Extension.GetChildGameObject(gameObject, "TitleStr").GetComponent<UISprite>();
        aSprite.atlas = mAtlas;
        aSprite.spriteName = "LOGIN_REWARD";

        aSprite = Extension.GetChildGameObject(gameObject, "GotStr").GetComponent<UISprite>();
        aSprite.atlas = mAtlas;
        aSprite.spriteName = "loginreward_you_got_it";

        GameObject vBtnObj = Extension.GetChildGameObject(gameObject, "Btn_X");
        // Clicks on Btn_X arrive as OnBtnClick messages on this object, which hides the panel.
        mXBtn = vBtnObj.AddComponent<UIButtonMessage>();
        mXBtn.functionName = "OnBtnClick";
        mXBtn.target = gameObject;
        mXBtn.trigger = UIButtonMessage.Trigger.OnClick;

        UISprite aGotIconSprite = Extension.GetChildGameObject(gameObject, "GotItem/Icon").GetComponent<UISprite>();

        // Assumes mDailyStateList has at least 7 entries and the prefab has children
        // ItemList/Item1 through ItemList/Item7.
        for (int i = 0; i < 7; i++)
        {
            DailyState aState = TPlayerData.Self.mDailyStateList[i];

            string aName = "Item" + (i + 1).ToString();
            GameObject aParent = Extension.GetChildGameObject(gameObject, "ItemList/" + aName);
            GameObject aImageObj = Extension.GetChildGameObject(aParent, "Icon");
            GameObject aResultObj = Extension.GetChildGameObject(aParent, "Seal");

            UIButtonMessage aBtn = aParent.AddComponent<UIButtonMessage>();
            aBtn.functionName = "OnItemBtnClick";
            aBtn.target = gameObject;
            aBtn.trigger = UIButtonMessage.Trigger.OnClick;

            UISprite aImageSprite = aImageObj.GetComponent<UISprite>();
            TItemData.Self.ChangeIconAtals(aImageSprite, aState.itemID);
            UISprite aResultSprite = aResultObj.GetComponent<UISprite>();
            // State codes as handled here: 0 hides the seal and starts the slot's scale tween; 1
            // and 3 show the red seal; 2 shows the grey seal; 4 hides the seal. State 3 also puts
            // the item's icon on GotItem/Icon and records the slot as today. Any other value
            // leaves the seal as the prefab has it.
            if (aState.flag == 0)
            {
                aResultSprite.gameObject.SetActive(false);
                TweenScale aTScale = aParent.GetComponent<TweenScale>();
                aTScale.enabled = true;
            }
            else if (aState.flag == 1)
            {
                aResultSprite.spriteName = "seal_red";
            }
            else if (aState.flag == 2)
            {
                aResultSprite.spriteName = "seal_grey";
            }
            else if (aState.flag == 3)
            {
                aResultSprite.spriteName = "seal_red";
                TItemData.Self.ChangeIconAtals(aGotIconSprite, aState.itemID);
                TodayIndex = (byte)i;
            }
            else if (aState.flag == 4)
            {
                aResultSprite.gameObject.SetActive(false);
            }

            // Init adds this component and the button component, so calling Init a second time
            // would add a second set. RefreshSeal and RefreshIcon later find this component with
            // GetComponent.
            MBasicData aData = aParent.AddComponent<MBasicData>();
            aData.Index = i;
            aData.ID = aState.itemID;
            aData.Result = aState.flag;
            //防止未来提前查看时间
            if (i > TodayIndex)
            {
                aResultSprite.gameObject.SetActive(false);
                TweenScale aTScale = aParent.GetComponent<TweenScale>();
                aTScale.enabled = false;
                aData.Result = 4;
            }
        }
        // The panel is hidden once setup is done.
        SetActive(false);
    }

    /// <summary>
    /// Handles deferred work. A Refresh request is served once here and the state returns to
    /// DoNothing, so several DoResign calls in one frame cause only one RefreshIcon.
    /// </summary>
    void Update()
    {
        switch (mState)
        {
            case DailyUIState.DoNothing:
                break;
            case DailyUIState.Refresh:
                RefreshIcon();
                mState = DailyUIState.DoNothing;
                break;
        }
    }

    /// <summary>
    /// Re-reads all seven states and re-applies the seals without the future-day masking that Init
    /// does, so later slots show their real state again. Each tween is stopped first and restarted
    /// only for state 0. The stored Result is overwritten with the current flag.
    /// </summary>
    public void RefreshSeal()
    {
        for (int i = 0; i < 7; i++)
        {
            DailyState aState = TPlayerData.Self.mDailyStateList[i];

            string aName = "Item" + (i + 1).ToString();
            GameObject aParent = Extension.GetChildGameObject(gameObject, "ItemList/" + aName);
            GameObject aResultObj = Extension.GetChildGameObject(aParent, "Seal");

            TweenScale aTScale = aParent.GetComponent<TweenScale>();
            aTScale.enabled = false;
            UISprite aResultSprite = aResultObj.GetComponent<UISprite>();
            if (aState.flag == 0)
            {
                aResultSprite.gameObject.SetActive(false);
                aTScale.enabled = true;
            }
            if (aState.flag == 1)
            {
                aResultSprite.gameObject.SetActive(true);
                aResultSprite.spriteName = "seal_red";
            }
            if (aState.flag == 2)
            {
                aResultSprite.gameObject.SetActive(true);
                aResultSprite.spriteName = "seal_grey";
            }
            if (aState.flag == 3)
            {
                aResultSprite.gameObject.SetActive(true);
                aResultSprite.spriteName = "seal_red";
            }
            if (aState.flag == 4)
            {
                aResultSprite.gameObject.SetActive(false);
            }
            MBasicData aData = aParent.GetComponent<MBasicData>();
            aData.Result = aState.flag;
        }
    }

    /// <summary>
    /// Only schedules RefreshIcon for the next Update; no widget changes here.
    /// </summary>
    public void DoResign()
    {
        mState = DailyUIState.Refresh;
    }

    /// <summary>
    /// Changes only slots now in state 2. It stops the tween and resets the scale to 1 so a slot
    /// caught mid-pulse is not left resized. It then shows the grey seal and sets Result to 2, so
    /// the slot ignores later clicks.
    /// </summary>
    public void RefreshIcon()
    {
        for (int i = 0; i < 7; i++)
        {
            if (TPlayerData.Self.mDailyStateList[i].flag == 2)
            {
                string aName = "Item" + (i + 1).ToString();
                GameObject aParent = Extension.GetChildGameObject(gameObject, "ItemList/" + aName);
                GameObject aResultObj = Extension.GetChildGameObject(aParent, "Seal");
                MBasicData aData = aParent.GetComponent<MBasicData>();
                TweenScale aTScale = aParent.GetComponent<TweenScale>();
                aTScale.enabled = false;
                aParent.SetLocalScale(Vector3.one);
                aResultObj.SetActive(true);
                aResultObj.GetComponent<UISprite>().spriteName = "seal_grey";
                aData.Result = 2;
            }
        }
    }
    void OnBtnClick(GameObject go)
    {
        switch (go.name)
        {
            case "Btn_X":
                SetActive(false);
                break;
        }
    }

    /// <summary>
    /// go is the clicked slot, which carries the MBasicData added by Init. Its Index becomes the
    /// day that MDailyAsk sends if the player confirms.
    /// </summary>
    void OnItemBtnClick(GameObject go)
    {
        MBasicData aData = go.GetComponent<MBasicData>();
        if (aData.Result != 0)
        {
            return;
        }
        TDaily.Self.mAsk.mDay = (byte)aData.Index;
        TDaily.Self.mAsk.SetActive(true);
    }


    public void SetActive(bool iActive)
    {
        gameObject.SetActive(iActive);
    }
}

/// <summary>
/// Plain data for one slot; flag uses the codes described in Init.
/// </summary>
public class DailyState
{
    public int itemID;
    public byte flag;
};
