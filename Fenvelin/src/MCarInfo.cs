/*
 * Shows the current car's level, experience progress and power, speed and lucky stats on a UI
 * panel, and previews stat changes while parts are equipped or removed. Init must run first,
 * because it finds the labels and the bar. EquipItemInfo, UnEquipIteminfo and SetItemInfo change
 * the Show values of the car data returned by GetNowCarData and recolour the labels. ReCarAbility
 * reverses that preview according to the suggestion window's click type, and ShowMyInfo redraws
 * the Show values in black. GetPreItem finds the part the current car already has in the same
 * slot, so changes can be shown relative to it.
 */
using UnityEngine;

using P31RestKit;
using Fenvelin.Network;

public class MCarInfo : MonoBehaviour {
	
	/// <summary>
	/// Full width of the experience bar in local-scale units; the bar's x scale is this times
	/// progress (0..1).
	/// </summary>
	const float cExpBarWidth = 70f;

	UILabel mLevelText;
	UILabel mLevelPercent;
	UILabel mPowerText;
	UILabel mSpeedText;
	UILabel mLuckyText;

	UISprite mExpBar;

    /// <summary>
    /// Any caller can set this to ask for a SetMyInfo redraw; Update clears it and redraws once on
    /// the next frame.
    /// </summary>
    public bool bUpdateUserInfo = false;
	
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
        if (bUpdateUserInfo == true)
        {
            bUpdateUserInfo = false;
            SetMyInfo();
        }
	}

	/// <summary>
	/// Finds the five labels and the bar sprite by child path under "Info"; every other method uses
	/// these fields, so this must run before them.
	/// </summary>
	public void Init()
	{
		mLevelText = this.gameObject.GetChildGameObject(@"Info/Label_Level").GetComponent<UILabel>();
		mLevelPercent = this.gameObject.GetChildGameObject(@"Info/Label_LevelPercent").GetComponent<UILabel>();
		mPowerText = this.gameObject.GetChildGameObject(@"Info/Label_Power").GetComponent<UILabel>();
		mSpeedText = this.gameObject.GetChildGameObject(@"Info/Label_Speed").GetComponent<UILabel>();
		mLuckyText = this.gameObject.GetChildGameObject(@"Info/Label_Lucky").GetComponent<UILabel>();

		mExpBar = this.gameObject.GetChildGameObject(@"Info/Spirit_Level_Bar").GetComponent<UISprite>();
	}
	
	#region RaceMessage
	/// <summary>
	/// Race-result view: shows the opponent's or car's stats and the experience gained as "+N" in
	/// the percent label; the bar is made visible but its scale is left as it was.
	/// </summary>
	public void SetRaceMessageInfo(NPCData iData, int iExp)
	{
		mLevelText.text = iData.LV.ToString();
		mLevelPercent.text = @"+"+iExp.ToString();
		mPowerText.text = iData.Power.ToString();
		mSpeedText.text = iData.Speed.ToString();
		mLuckyText.text = iData.Lucky.ToString();

		mExpBar.gameObject.SetActive(true);
		
	}
	
	public void SetRaceMessageInfo(CarData iData, int iExp)
	{
		mLevelText.text = iData.Level.ToString();
		mLevelPercent.text = @"+"+iExp.ToString();
		mPowerText.text = iData.Power.ToString();
		mSpeedText.text = iData.Speed.ToString();
		mLuckyText.text = iData.Lucky.ToString();
		
		mExpBar.gameObject.SetActive(true);
	}
	#endregion

	/// <summary>
	/// Redraws from the current car: level, experience percent and bar from the level table, and
	/// the Show stats (which may include previewed part changes).
	/// </summary>
	public void SetMyInfo()
	{
		var aData = TCarAssembler.Self.mCarCenter.GetNowCarData();

		mLevelText.text = aData.Level.ToString();

		LevelExp aLevel = TLevelExpData.Self.GetLevelData(aData.Level);
        LevelExp aNextLevel = TLevelExpData.Self.GetLevelData((byte)(aData.Level + 1));
		string aExpMaxString = @"---";
		// "---" is meant for an unknown level or the highest level; the bar is then shown full.
		if (aLevel != null && aNextLevel != null) aExpMaxString = (aNextLevel.TotalExp - aLevel.TotalExp).ToString();

		float percent = 0;
		float progress = 0;

        // The ratio is computed only when both level rows exist and EXP is still below the gap
        // between the two TotalExp values; otherwise percent and progress are set to full.
        if (aLevel != null && aNextLevel != null && aData.EXP < aNextLevel.TotalExp - aLevel.TotalExp)
		{
            percent = aData.EXP / (aNextLevel.TotalExp - aLevel.TotalExp);
            progress = aData.EXP / (aNextLevel.TotalExp - aLevel.TotalExp);
		}
		else
		{
			percent = 1.0f;
			progress = 1.0f;
		}

		// Clamps both values so the bar never grows past cExpBarWidth and the text never exceeds
		// "100.0%".
		if (progress >= 1.0f) progress = 1.0f;

		percent *= 100f;
		if (percent >= 100.0f) percent = 100f;

		mLevelPercent.text = percent.ToString("F1")+"%";

		// A zero progress hides the bar rather than scaling it to zero width; for example,
		// progress 0.5 gives an x scale of 70 × 0.5 = 35 at a fixed y scale of 17.
		if (progress == 0)mExpBar.gameObject.SetActive(false);
		else
		{
			mExpBar.gameObject.SetActive(true);
			mExpBar.gameObject.SetLocalScale(new Vector3(cExpBarWidth*progress, 17, 1));
		}



		mPowerText.text = aData.ShowPower.ToString();
		mSpeedText.text = aData.ShowSpeed.ToString();
		mLuckyText.text = aData.ShowLucky.ToString();
	}

    //紀錄安裝配件時的數值
	public void EquipItemInfo(int iItemIndex)
	{
		// Starts from the new item's own stats and, when the slot already holds a part, changes
		// them to the difference; for example, new Power 10 over an old Power 4 adds +6.
		var aItem = TItemData.Self.SearchItemByIndex(iItemIndex);
        int aPowerDiffrentNumeric = aItem.Power;
        int aSpeedDiffrentNumeric = aItem.Speed;
        int aLuckyDiffrentNumeric = aItem.Lucky;

		var aPreItem = GetPreItem(iItemIndex);
		if (aPreItem != null) 
		{
			aPowerDiffrentNumeric = aItem.Power - aPreItem.Power;
			aSpeedDiffrentNumeric = aItem.Speed - aPreItem.Speed;
			aLuckyDiffrentNumeric = aItem.Lucky - aPreItem.Lucky;
		}

		// Only stats that the new item has as nonzero are sent on, so a stat the new item lacks
		// keeps its current value even if the old part had it.
		if (aItem.Power != 0)
		{
			SetItemInfo(CarInfoType.Power,aPowerDiffrentNumeric);
		}
		
		if (aItem.Speed != 0)
		{
			SetItemInfo(CarInfoType.Speed,aSpeedDiffrentNumeric);
		}
		
		if (aItem.Lucky != 0)
		{
			SetItemInfo(CarInfoType.Lucky,aLuckyDiffrentNumeric);
		}
	}

    //卸下裝飾物時的數值
	public void UnEquipIteminfo(int iItemIndex)
	{
		// Removing a part subtracts its full stats, skipping any stat that is zero.
		var aItem = TItemData.Self.SearchItemByIndex(iItemIndex);
        if (aItem.Power != 0)
        {
            SetItemInfo(CarInfoType.Power, aItem.Power * -1);
        }
        if (aItem.Speed != 0)
        {
            SetItemInfo(CarInfoType.Speed, aItem.Speed * -1);
        }
        if (aItem.Lucky != 0)
        {
            SetItemInfo(CarInfoType.Lucky, aItem.Lucky * -1);
        }
	}

    //只針對改變裝飾物時的數值來紀錄
	public void SetItemInfo(CarInfoType iType,int iNumeric)
	{
		UILabel aLable = null;
		// Changes the shared current-car data, so the change stays in effect until ReCarAbility
		// reverses it or the data is reloaded.
		var aData = TCarAssembler.Self.mCarCenter.GetNowCarData();
        switch (iType)
        {
            case CarInfoType.Power:
                aLable = mPowerText;
			    aData.ShowPower += iNumeric;
			    aLable.text = aData.ShowPower.ToString();
                break;
            case CarInfoType.Speed:
                aLable = mSpeedText;
			    aData.ShowSpeed += iNumeric;
			    aLable.text = aData.ShowSpeed.ToString();
                break;
            case CarInfoType.Lucky:
                aLable = mLuckyText;
			    aData.ShowLucky += iNumeric;
			    aLable.text = aData.ShowLucky.ToString();
                break;
        }

		// Green for a gain and red for a loss; a zero change keeps the label's current colour
		// until ShowMyInfo resets it to black.
		if (iNumeric > 0)
		{
			aLable.color = new Color(0.07f,0.78f,0.07f);
		}
		else if (iNumeric < 0)
		{
			aLable.color = Color.red;
		}
	}

    public void ReCarAbility(int iItemIndex)
    {
        // Reverses a preview: in Equip mode it adds back what UnEquipIteminfo subtracted; in Item
        // or Shop mode it removes the item and restores the previous part's stats, which reverses
        // EquipItemInfo's difference.
        var aItem = TItemData.Self.SearchItemByIndex(iItemIndex);
        var aData = TCarAssembler.Self.mCarCenter.GetNowCarData();
        if (TSuggestionWindow.Self.mUI.mClickType == eBtnClickType.Equip)
        {
            aData.ShowPower += aItem.Power;
            aData.ShowSpeed += aItem.Speed;
            aData.ShowLucky += aItem.Lucky;
        }
        else if (TSuggestionWindow.Self.mUI.mClickType == eBtnClickType.Item || TSuggestionWindow.Self.mUI.mClickType == eBtnClickType.Shop)
        {
            aData.ShowPower -= aItem.Power;
            aData.ShowSpeed -= aItem.Speed;
            aData.ShowLucky -= aItem.Lucky;
            var aPreItem = GetPreItem(iItemIndex);
            // The previous part is not added back when the item's ID is 60000.
            if (aPreItem != null && aItem.ID != 60000)
            {
                aData.ShowPower += aPreItem.Power;
                aData.ShowSpeed += aPreItem.Speed;
                aData.ShowLucky += aPreItem.Lucky;
            }
        }
        
    }

    public ItemData GetPreItem(int iItemIndex)
    {
        ItemData aItem = null;
        int aItemID = 0;
        // Reads the slot of the current car in the player's car list that matches the item's
        // avatar type; any type that is not listed leaves the ID at 0.
        sbyte aIndex = TCarAssembler.Self.mCarCenter.GetNowCarIndex();
        eAvatarType aType = TItemData.Self.GetTypeByIndex(iItemIndex);
        switch (aType)
        {
            case eAvatarType.Body:
                aItemID = TPlayerData.Self.mCarList[aIndex].BodyStickerID;
                break;
            case eAvatarType.Wish:
                aItemID = TPlayerData.Self.mCarList[aIndex].WishID;
                break;
            case eAvatarType.Roof:
                aItemID = TPlayerData.Self.mCarList[aIndex].RoofID;
                break;
            case eAvatarType.Tail:
                aItemID = TPlayerData.Self.mCarList[aIndex].TailID;
                break;
            case eAvatarType.Tire:
                aItemID = TPlayerData.Self.mCarList[aIndex].TireID;
                break;
            case eAvatarType.Side:
                aItemID = TPlayerData.Self.mCarList[aIndex].SideID;
                break;
        }
        // An ID of 0 means the slot is empty, so null is returned and callers use the new item's
        // stats unchanged.
        if(aItemID != 0)
            aItem = TItemData.Self.SearchItem(aItemID);

        return aItem;
    }

    public void ShowMyInfo()
    {
        // Redraws the Show stats and resets all three labels to black, clearing the green and red
        // preview colours.
        CarData aData = TCarAssembler.Self.mCarCenter.GetNowCarData();
        mPowerText.text = aData.ShowPower.ToString();
        mPowerText.color = new Color(0, 0, 0);
        mSpeedText.text = aData.ShowSpeed.ToString();
        mSpeedText.color = new Color(0, 0, 0);
        mLuckyText.text = aData.ShowLucky.ToString();
        mLuckyText.color = new Color(0, 0, 0);
    }
}
