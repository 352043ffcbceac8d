/*
 * Entry panel for the gashapon. Init attaches click handlers to the back and news buttons and to
 * four play buttons, all routed to OnBtnClick on this object. It also puts the banner on the news
 * button and hides the panel. OnBtnClick picks an action by the clicked object's name, either
 * closing the panel, opening the news panel, or recording a play type and opening a confirmation
 * window.
 */
using UnityEngine;
//扭蛋機 -- 界面入口..
public class MGashapon : MonoBehaviour {

	/// <summary>
	/// Must be assigned before Init, which puts its "banner" sprite on the news button.
	/// </summary>
	public UIAtlas mBannerAtlas;
	UIButtonMessage mBackBtn;
	UIButtonMessage mNewsBtn;

	UIButtonMessage mPlayBtn_1;
	UIButtonMessage mPlayBtn_2;
	UIButtonMessage mPlayBtn_3;
	UIButtonMessage mPlayBtn_4;

	// Use this for initialization
	public void Init () {
		// On click, NGUI's UIButtonMessage sends OnBtnClick to this object with the button's
		// GameObject. OnBtnClick switches on that object's name.
		mBackBtn = Extension.GetChildGameObject(gameObject, "Btn_Back").AddComponent<UIButtonMessage>();
		mBackBtn.functionName = "OnBtnClick";
		mBackBtn.target = gameObject;
		mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;

		mNewsBtn = Extension.GetChildGameObject(gameObject, "Btn_News").AddComponent<UIButtonMessage>();
		mNewsBtn.functionName = "OnBtnClick";
		mNewsBtn.target = gameObject;
		mNewsBtn.trigger = UIButtonMessage.Trigger.OnClick;

		UISprite aTempUISprite = Extension.GetChildGameObject(mNewsBtn.gameObject, "Background").GetComponent<UISprite>();
		aTempUISprite.atlas = mBannerAtlas;
		aTempUISprite.spriteName = "banner";
		aTempUISprite.MakePixelPerfect();

		// These child names must match the case labels in OnBtnClick, or the click does nothing.
		mPlayBtn_1 = Extension.GetChildGameObject(gameObject, "Bar/Btn_Play1").AddComponent<UIButtonMessage>();
		mPlayBtn_1.functionName = "OnBtnClick";
		mPlayBtn_1.target = gameObject;
		mPlayBtn_1.trigger = UIButtonMessage.Trigger.OnClick;

		mPlayBtn_2 = Extension.GetChildGameObject(gameObject, "Bar/Btn_Play2").AddComponent<UIButtonMessage>();
		mPlayBtn_2.functionName = "OnBtnClick";
		mPlayBtn_2.target = gameObject;
		mPlayBtn_2.trigger = UIButtonMessage.Trigger.OnClick;

		mPlayBtn_3 = Extension.GetChildGameObject(gameObject, "Bar/Btn_Play3").AddComponent<UIButtonMessage>();
		mPlayBtn_3.functionName = "OnBtnClick";
		mPlayBtn_3.target = gameObject;
		mPlayBtn_3.trigger = UIButtonMessage.Trigger.OnClick;

		mPlayBtn_4 = Extension.GetChildGameObject(gameObject, "Bar/Btn_Play4").AddComponent<UIButtonMessage>();
		mPlayBtn_4.functionName = "OnBtnClick";
		mPlayBtn_4.target = gameObject;
		mPlayBtn_4.trigger = UIButtonMessage.Trigger.OnClick;

		// The panel starts hidden and is shown later through SetActive(true).
		SetActive(false);
	}

	
	/// <summary>
	/// Bundle-loader callback that takes the "GashaponBannerAtlas" prefab and puts its atlas on the
	/// news button's banner sprite.
	/// </summary>
	void FinishBannerAtlasBundle(Object[] iBundle)
	{
		GameObject aTempGameObject = Extension.Load(iBundle, "GashaponBannerAtlas", typeof(GameObject)) as GameObject;
		UISprite aTempUISprite = Extension.GetChildGameObject(mNewsBtn, "Background").GetComponent<UISprite>();
		aTempUISprite.atlas = aTempGameObject.GetComponent<UIAtlas>();
		aTempUISprite.spriteName = "banner";

		Debug.Log("LoadAssetBundle GashaponBannerAtlas End");
	}
	
	void OnBtnClick(GameObject iObj)
	{
		switch(iObj.name)
		{
		case "Btn_Back":
			SetActive(false);
			break;
		case "Btn_News":
			TGashapon.Self.mRNewsUI.SetActive(true);
			break;
		case "Btn_Play1":
            // The play type (0 to 3, one per button) is stored on TGashapon, where MGashapon_EX
            // reads it when it sends the play request.
            TGashapon.Self.mPlayType = 0;
            TSuggestionWindow.Self.mUI.OpenGashaponWindows();
			break;
		case "Btn_Play2":
            TGashapon.Self.mPlayType = 1;
            TSuggestionWindow.Self.mUI.OpenGashaponWindows();
			break;
		case "Btn_Play3":
            TGashapon.Self.mPlayType = 2;
            TSuggestionWindow.Self.mUI.OpenGashaponWindows();
			break;
		case "Btn_Play4":
            TGashapon.Self.mPlayType = 3;
            TSuggestionWindow.Self.mUI.OpenGashaponWindows();
			// Names not listed here fall through and nothing happens.
			break;
		}
		
	}
	
	public void SetActive(bool iActive)
	{
		gameObject.SetActive(iActive);
	}
}
