/*
 * Builds a scrollable news list from the entries returned by TNewsData.Self.GetData(). Init finds
 * the drag panel, its content holder and a label template, applies mAtlas to the title and wires
 * the back button, then calls InitNews. InitNews stacks one child per entry from the top down,
 * each holding a copy of the template label colored by the entry's color name. Entries whose URL
 * is longer than four characters also get a click collider that opens the link. Both click
 * handlers re-show the main menu banner buttons and hide this panel; mAtlas must be assigned
 * before Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class MNews : MonoBehaviour
{
	/// <summary>
	/// x and y place the first entry; z is added to y rather than used as depth, so the first row
	/// sits at y 269.
	/// </summary>
	readonly Vector3 cStartPos = new Vector3(-253, 274,-5);
	/// <summary>
	/// Vertical advance per text line; link colliders are also this tall.
	/// </summary>
	const float cLineHeight = 31;

	public UIAtlas mAtlas;
	UIDraggablePanel mDragPanel;
	UIDragPanelContents mDragItem;
	GameObject mTmp;
	UIButtonMessage mBackBtn;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Init()
	{
		mDragPanel = gameObject.GetChildGameObject("Drag").GetComponent<UIDraggablePanel>();
		mDragItem = gameObject.GetChildGameObject("Drag/DragObj").GetComponent<UIDragPanelContents>();
		mTmp = mDragItem.GetChildGameObject("Tmp");

		gameObject.SetChildSrpiteAtlas("Title", mAtlas);

		mBackBtn = gameObject.GetChildGameObject("Btn_Back").AddComponent<UIButtonMessage>();
		mBackBtn.functionName = "OnBtnClick";
		mBackBtn.target = gameObject;
		mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;

		InitNews();
	}

	void InitNews()
	{
		float aPosY = cStartPos.y;
		List<NewsData> aData = new List<NewsData>();
		aData = TNewsData.Self.GetData();
		for (int i = 0; i < aData.Count; i++)
		{
			GameObject aObj = new GameObject("Contents" + (i+1).ToString());
			mDragItem.gameObject.AddChild(aObj);
			aObj.SetLocalScale(Vector3.one);
			// The position is set before aPosY advances, so each entry starts at the running y.
			aObj.SetLocalPostion(new Vector3(cStartPos.x, aPosY + cStartPos.z));
			// Counts the two-character sequence backslash-n, not real newlines, plus one. For
			// example, "a\\nb" gives 2, so y drops 31*2-9 = 53; a single line drops 31.
			int aLen = aData[i].Contents.Split(new string[] { "\\n" }, System.StringSplitOptions.None).Length;
			if (aLen > 1)
				aPosY -= cLineHeight * aLen - 9;
			else
				aPosY -= cLineHeight * aLen;

			// Each entry gets its own copy of the template, and the copy is activated explicitly
			// below.
			GameObject aLabelObj = Instantiate(mTmp) as GameObject;
			UILabel aLabel = aLabelObj.GetComponent<UILabel>();
			aObj.AddChild(aLabelObj);
			aLabelObj.SetLocalPostion(Vector3.zero);
			aLabelObj.SetLocalScale(new Vector3(24, 24, 1));
			aLabel.text = aData[i].Contents;
			SetContentsColor(aLabel, aData[i].UseColor);
			aLabelObj.SetActive(true);
			aLabelObj.name = "Label";

			// Only URLs longer than four characters become links; shorter ones, including empty,
			// leave the entry unclickable.
			if(aData[i].URL.Length > 4)
				SetContetnsBoxCollider(aObj, aData[i].URL);
		}
	}

	/// <summary>
	/// Maps a color name to a fixed label color; any unknown name gets the same color as "blue".
	/// </summary>
	void SetContentsColor(UILabel iLabel, string iColor)
	{
		switch (iColor)
		{
			case "black":
				iLabel.color = new Color(0.176f, 0.176f, 0.176f);
				break;
			case "blue":
				iLabel.color = new Color(0.149f, 0.196f, 0.431f);
				break;
			case "gray":
				iLabel.color = new Color(0.392f, 0.392f, 0.392f);
				break;
			case "green":
				iLabel.color = new Color(0.19295f, 0.373f, 0.141f);
				break;
			case "red":
				iLabel.color = new Color(0.62f, 0f, 0f);
				break;
			case "yellow":
				iLabel.color = new Color(0.867f, 0.313f, 0.431f);
				break;
			case "white":
				iLabel.color = Color.white;
				break;
			default:
				iLabel.color = new Color(0.149f, 0.196f, 0.431f);
				break;
		}
	}

	/// <summary>
	/// The 520-wide, one-line-tall trigger is centered 260 right and half a line down, so it spans
	/// right and downward from the entry origin; on multi-line entries only the first line is
	/// clickable. MLinkData keeps the URL for OnLinkBtnClick.
	/// </summary>
	void SetContetnsBoxCollider(GameObject iObj, string URL)
	{
		BoxCollider aBoxCollider = iObj.AddComponent<BoxCollider>();
		aBoxCollider.isTrigger = true;
		aBoxCollider.size = new Vector3(520, cLineHeight, 1);
		aBoxCollider.center = new Vector3(260, -cLineHeight/2, -1);

		UIButtonMessage aMsg = iObj.AddComponent<UIButtonMessage>();
		aMsg.functionName = "OnLinkBtnClick";
		aMsg.target = gameObject;
		aMsg.trigger = UIButtonMessage.Trigger.OnClick;

		MLinkData aData = iObj.AddComponent<MLinkData>();
		aData.URL = URL;
	}

	void OnBtnClick(GameObject iObj)
	{
		TMainMenu.Self.mUI.BannerBtnsSetActive(true);
		gameObject.SetActive(false);
	}

	void OnLinkBtnClick(GameObject iObj)
	{		
		TMainMenu.Self.mUI.BannerBtnsSetActive(true);
		gameObject.SetActive(false);

		// The URL is read from the clicked object's own MLinkData, added by
		// SetContetnsBoxCollider.
		string aLink = iObj.GetComponent<MLinkData>().URL;
		Application.OpenURL(aLink);
	}
}
