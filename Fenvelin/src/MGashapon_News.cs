/*
 * Fills the gashapon news panel from TGashapon.Self.mNewsDataList. Entry 0 goes to the "Date"
 * label, entry 1 to "Label", and entry 2 holds comma-separated item ids for nine icon slots. At
 * least three entries must exist when Init runs. The panel starts hidden and closes through its X
 * button.
 */
using UnityEngine;
using System.Collections.Generic;

public class MGashapon_News : MonoBehaviour {
	
	UIButtonMessage mXBtn;

	//物品
	List<UISprite> mIconList = new List<UISprite>();

	// Use this for initialization
	public void Init () {
		//物品
		mIconList.Add( Extension.GetChildGameObject(gameObject, "ItemList/Item1/Icon").GetComponent<UISprite>());
		mIconList.Add( Extension.GetChildGameObject(gameObject, "ItemList/Item2/Icon").GetComponent<UISprite>());
		mIconList.Add( Extension.GetChildGameObject(gameObject, "ItemList/Item3/Icon").GetComponent<UISprite>());
		mIconList.Add( Extension.GetChildGameObject(gameObject, "ItemList/Item4/Icon").GetComponent<UISprite>());
		mIconList.Add( Extension.GetChildGameObject(gameObject, "ItemList/Item5/Icon").GetComponent<UISprite>());
		mIconList.Add( Extension.GetChildGameObject(gameObject, "ItemList/Item6/Icon").GetComponent<UISprite>());
		mIconList.Add( Extension.GetChildGameObject(gameObject, "ItemList/Item7/Icon").GetComponent<UISprite>());
		mIconList.Add( Extension.GetChildGameObject(gameObject, "ItemList/Item8/Icon").GetComponent<UISprite>());
		mIconList.Add( Extension.GetChildGameObject(gameObject, "ItemList/Item9/Icon").GetComponent<UISprite>());

		mXBtn = Extension.GetChildGameObject(gameObject, "btn_X").AddComponent<UIButtonMessage>();
		mXBtn.functionName = "OnBtnClick";
		mXBtn.target = gameObject;
		mXBtn.trigger = UIButtonMessage.Trigger.OnClick;


		UILabel aTempLabel = Extension.GetChildGameObject(gameObject, "Date").GetComponent<UILabel>();
		aTempLabel.text = TGashapon.Self.mNewsDataList[0].Contents;
		aTempLabel = Extension.GetChildGameObject(gameObject, "Label").GetComponent<UILabel>();
		aTempLabel.text = TGashapon.Self.mNewsDataList[1].Contents;
		// Empty fields become 0, so "12,,7" gives [12, 0, 7]. A non-numeric field makes int.Parse
		// throw.
		string[] aTempString = TGashapon.Self.mNewsDataList[2].Contents.Split(new char[] { ',' });
		int[] aTempInt = new int[aTempString.Length];
		for(int i = 0;i < aTempString.Length;i++)
		{
			if(aTempString[i] == string.Empty || aTempString[i] == null)
			{
				aTempInt[i] = 0;
				continue;
			}

			aTempInt[i] = int.Parse(aTempString[i]);
		}
		SetIconList(aTempInt);
		SetActive(false);
	}

	public void SetIconList(int[] _itemList)
	{
		// A slot is hidden when it has no id or its id is 0. With three ids, slots 4 to 9 are
		// hidden, and ids beyond the ninth are ignored. No slot is ever re-shown here.
		for(int i = 0; i < mIconList.Count; i++)
		{
			if(i >= _itemList.Length || _itemList[i] == 0)
			{
				mIconList[i].gameObject.SetActive(false);
				continue;
			}
			
			TItemData.Self.ChangeIconAtals(mIconList[i], _itemList[i]);
		}
	}

	public void SetActive(bool iActive)
	{
		gameObject.SetActive(iActive);
	}
	
	void OnBtnClick(GameObject iObj)
	{
		switch(iObj.name)
		{
		case "btn_X":	// 關閉
			SetActive(false);
			break;
		}
	}
}
