/*
 * Shows the outcome of a gashapon draw in one of two panels: Result1 holds up to eleven item icons
 * and Result2 a single one. Init caches the panels, the icon sprites and four buttons, then hides
 * everything, so it must run before SetActive or SetIconList. Which panel SetActive shows depends
 * on TGashapon.Self.mResultType, which TGashapon.ShowOutResult sets. SetIconList draws the item
 * ids that TGashapon keeps. Both panels name their buttons btn_Done and btn_MailBox, so OnBtnClick
 * handles a button the same way whichever panel it sits on.
 */
using UnityEngine;
using System.Collections.Generic;

public class MGashapon_Result : MonoBehaviour {
    private GameObject mResult1;
    private GameObject mResult2;
    /// <summary>
    /// Filled in Init in Item01 to Item11 order, so entry i shows _itemList[i].
    /// </summary>
    private List<UISprite> mIconList1 = new List<UISprite>();
    private UISprite mIconList2;

    public void Init()
    {
        mResult1 = gameObject.GetChildGameObject("Result1");
        mResult2 = gameObject.GetChildGameObject("Result2");
        mIconList1.Add(gameObject.GetChildGameObject("Result1/ItemList/Item01/Icon").GetComponent<UISprite>());
        mIconList1.Add(gameObject.GetChildGameObject("Result1/ItemList/Item02/Icon").GetComponent<UISprite>());
        mIconList1.Add(gameObject.GetChildGameObject("Result1/ItemList/Item03/Icon").GetComponent<UISprite>());
        mIconList1.Add(gameObject.GetChildGameObject("Result1/ItemList/Item04/Icon").GetComponent<UISprite>());
        mIconList1.Add(gameObject.GetChildGameObject("Result1/ItemList/Item05/Icon").GetComponent<UISprite>());
        mIconList1.Add(gameObject.GetChildGameObject("Result1/ItemList/Item06/Icon").GetComponent<UISprite>());
        mIconList1.Add(gameObject.GetChildGameObject("Result1/ItemList/Item07/Icon").GetComponent<UISprite>());
        mIconList1.Add(gameObject.GetChildGameObject("Result1/ItemList/Item08/Icon").GetComponent<UISprite>());
        mIconList1.Add(gameObject.GetChildGameObject("Result1/ItemList/Item09/Icon").GetComponent<UISprite>());
        mIconList1.Add(gameObject.GetChildGameObject("Result1/ItemList/Item10/Icon").GetComponent<UISprite>());
        mIconList1.Add(gameObject.GetChildGameObject("Result1/ItemList/Item11/Icon").GetComponent<UISprite>());
        mIconList2 = mResult2.GetChildGameObject("ItemList/Item01/Icon").GetComponent<UISprite>();
        
        UIButtonMessage temp;
        // Each button gets a UIButtonMessage that calls OnBtnClick on this object when clicked,
        // passing the clicked button, whose name OnBtnClick switches on.
        temp = gameObject.GetChildGameObject("Result1/btn_Done").AddComponent<UIButtonMessage>();
        temp.functionName = "OnBtnClick";
        temp.target = gameObject;
        temp.trigger = UIButtonMessage.Trigger.OnClick;

        temp = gameObject.GetChildGameObject("Result1/btn_MailBox").AddComponent<UIButtonMessage>();
        temp.functionName = "OnBtnClick";
        temp.target = gameObject;
        temp.trigger = UIButtonMessage.Trigger.OnClick;

        temp = gameObject.GetChildGameObject("Result2/btn_Done").AddComponent<UIButtonMessage>();
        temp.functionName = "OnBtnClick";
        temp.target = gameObject;
        temp.trigger = UIButtonMessage.Trigger.OnClick;

        temp = gameObject.GetChildGameObject("Result2/btn_MailBox").AddComponent<UIButtonMessage>();
        temp.functionName = "OnBtnClick";
        temp.target = gameObject;
        temp.trigger = UIButtonMessage.Trigger.OnClick;

        // Starts hidden; the result only appears once SetActive(true) is called after a result
        // type has been set.
        SetActive(false);
    }

    public void SetActive(bool iActive)
    {
        // Type 1 shows the multi-item panel. For example, mResultType 2 falls to the next branch
        // and shows Result2, while 0 or any other value, or iActive false, hides both panels and
        // this object.
        if (iActive && TGashapon.Self.mResultType == 1)
        {
            mResult1.SetActive(true);
            mResult2.SetActive(false);
            gameObject.SetActive(true);
        }
        else if (iActive && TGashapon.Self.mResultType == 2)
        {
            mResult1.SetActive(false);
            mResult2.SetActive(true);
            gameObject.SetActive(true);
        }
        else
        {
            mResult1.SetActive(false);
            mResult2.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// _itemList must hold at least 11 entries for type 1 and at least 1 for type 2, or indexing
    /// throws. A zero id hides that slot's icon, so icons from an earlier draw do not stay
    /// visible.
    /// </summary>
    public void SetIconList(int[] _itemList,byte _type)
    {
        if (_type == 1)
        {
            // Runs over all eleven cached sprites, so _itemList[0] drives Item01 and _itemList[10]
            // drives Item11; any extra entries are ignored.
            for (int i = 0; i < mIconList1.Count; i++)
            {
                mIconList1[i].enabled = _itemList[i] != 0;
                if (_itemList[i] != 0)
                {
                    TItemData.Self.ChangeIconAtals(mIconList1[i], _itemList[i]);
                }
            }
        }
        else if (_type == 2)
        {
            mIconList2.enabled = _itemList[0] != 0;
            if (_itemList[0] != 0)
            {
                TItemData.Self.ChangeIconAtals(mIconList2, _itemList[0]);
            }
        }
    }

    private void OnBtnClick(GameObject iObj)
    {
        string aObjname = iObj.name;
        switch (aObjname)
        {
            //回到抽蛋首頁
            case "btn_Done":
                // Closes the waiting view and this result, leaving the main gashapon page as it
                // was.
                TGashapon.Self.mWaitUI.CloseUI();
                SetActive(false);
                break;
            //導至郵件頁
            case "btn_MailBox":
                // Opens mail and hides the gashapon page, its waiting view, the garage and the
                // main menu, so only the mail view stays up; this result hides last.
                TMail.Self.SetActive(true);
                TGashapon.Self.mUI.SetActive(false);
                TGashapon.Self.mWaitUI.CloseUI();
                TGarage.Self.SetActive(false);
                TMainMenu.Self.mUI.gameObject.SetActive(false);
                SetActive(false);
                break;
        }
    }
}
