/*
 * Shows a single message box at a time. A second Init call returns early while one exists, so that
 * message is dropped. The plain OnBtnClick box is placed at z -350 and every other kind at -750.
 */
using UnityEngine;
using System.Collections;

public class TGameMessage
{
    public static TGameMessage Self;
    public MGameMessage mUI;

   
    public static IEnumerator Init( string iMessage, eGameMessageFunction iFunction)
    {

        if (Self != null)
        {
            yield break;
        }

        yield return true;

        Self = new TGameMessage();
        GameObject aObj = GBuild.BuildPrefab("UI/GameMessage");
        aObj.name = "GameMessage";
        Extension.AddChild(MGameSystem.Self.GetAnchorObj(), aObj);

        if( iFunction == eGameMessageFunction.OnBtnClick )
        {
            aObj.transform.localPosition = new Vector3(0f, 0f, -350f);

        }
        else
        {
            aObj.transform.localPosition = new Vector3(0f, 0f, -750f);
        }
        aObj.transform.localScale = Vector3.one;

        Self.mUI = aObj.AddComponent<MGameMessage>();

        Self.mUI.Init(iMessage, iFunction);
        Self.mUI.gameObject.SetActive(true);

    }
    /// <summary>
    /// A version-update box is never freed here, so it stays while Self keeps pointing at it.
    /// </summary>
    public static IEnumerator Free()
    {
        if (Self == null)
        {
            yield break;
        }

        if( Self.mUI.mState == eGameMessageFunction.OnVersionUpdataBtnClick )
        {
            yield break;
        }

            yield return true;

            Object.DestroyObject(Self.mUI.gameObject);
            Self = null;
    }
}
