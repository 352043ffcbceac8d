/*
 * Letterboxes the view when the screen's aspect ratio differs from the UI design size. Init
 * compares the screen's width-to-height ratio with UIAnchorScale.UISize. If the two are equal, it
 * deactivates its object. Otherwise it sizes Bar1 and Bar2 to fill the spare margins on one axis
 * and shrinks the 3D camera's viewport by the same ratio. ReSet3DCameraRect applies that scaling
 * again to the camera's current rect.
 */
using UnityEngine;
using Fenvelin.Network;

public class MShelter : MonoBehaviour
{
    private UIAnchorScale mAnchorScale;
    /// <summary>
    /// Cleared when the two aspects are equal, which also turns ReSet3DCameraRect into a no-op.
    /// </summary>
    private bool bChange = true;
    public float mWScale;
    public float mHScale;
    public float mDeviation;
    private GameObject mBar1;
    private GameObject mBar2;
    private Rect m3DCameraRect;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Init()
    {
        mAnchorScale = MGameSystem.Self.GetAnchorObj().GetComponent<UIAnchorScale>();
        float vRealScreenAspect = ((float)Screen.width) / (float)Screen.height;				//离线计算机型的宽高比
        float vSuggestScreenAspect = mAnchorScale.UISize.x / mAnchorScale.UISize.y;
        mBar1 = Extension.GetChildGameObject(gameObject, "Bar1");
        mBar2 = Extension.GetChildGameObject(gameObject, "Bar2");
        float vAnchorFactor = mAnchorScale.mSize;
        if (vSuggestScreenAspect > vRealScreenAspect)				//高度超出范围 
        {
            // Example: UISize 960x640, mSize 1 and a 960x800 screen give a suggested aspect of
            // 1.5, above the real 1.2, so mHScale = 640 * 1 / 800 = 0.8.
            mHScale = mAnchorScale.UISize.y * mAnchorScale.mSize / Screen.height;
        }
        else if (vSuggestScreenAspect < vRealScreenAspect)				//宽度超出范围
        {
            mWScale = mAnchorScale.UISize.x * mAnchorScale.mSize / Screen.width;
        }
        else
        {
            bChange = false;
        }
        if (!bChange)
        {
            gameObject.SetActive(false);
            return;
        }
        m3DCameraRect = MGameSystem.Self.m3DCamera.rect;
        if (mHScale != 0.0f)
        {
            // Continuing the example: mDeviation = (800 - 640) / 2 / 1 = 80 UI units per bar. Bar1
            // extends up from the top edge at y 320, and Bar2 extends down from the bottom edge at
            // y -320.
            mDeviation = (Screen.height - mAnchorScale.UISize.y * vAnchorFactor) / 2.0f / vAnchorFactor;
            mBar1.GetComponent<UISprite>().pivot = UIWidget.Pivot.Bottom;
            mBar1.transform.localScale = new Vector3(mAnchorScale.UISize.x, mDeviation, 1);
            mBar1.transform.localPosition = new Vector3(0, mAnchorScale.UISize.y / 2.0f, 0);
            mBar2.GetComponent<UISprite>().pivot = UIWidget.Pivot.Top;
            mBar2.transform.localScale = new Vector3(mAnchorScale.UISize.x, mDeviation, 1);
            mBar2.transform.localPosition = new Vector3(0, -mAnchorScale.UISize.y / 2.0f, 0);
            // With a full-screen rect, height becomes 0.8 and y = 1 - 0.8 - 0.1 = 0.1, so the view
            // sits centred between the bars.
            m3DCameraRect.height *= mHScale;
            m3DCameraRect.y = 1 - m3DCameraRect.height - (1 - mHScale) / 2.0f;
        }
        else if (mWScale != 0.0f)
        {
            mDeviation = (Screen.width - mAnchorScale.UISize.x * vAnchorFactor) / 2.0f / vAnchorFactor;
            mBar1.GetComponent<UISprite>().pivot = UIWidget.Pivot.Left;
            mBar1.transform.localScale = new Vector3(mDeviation, mAnchorScale.UISize.y, 1);
            mBar1.transform.localPosition = new Vector3(mAnchorScale.UISize.x / 2.0f, 0, 0);
            mBar2.GetComponent<UISprite>().pivot = UIWidget.Pivot.Right;
            mBar2.transform.localScale = new Vector3(mDeviation, mAnchorScale.UISize.y, 1);
            mBar2.transform.localPosition = new Vector3(-mAnchorScale.UISize.x / 2.0f, 0, 0);
            // Same on the width axis: with mWScale 0.8 the viewport starts at x 0.1 and its width
            // is multiplied by 0.8.
            m3DCameraRect.x = (1 - mWScale) / 2.0f;
            m3DCameraRect.width *= mWScale;
        }
        MGameSystem.Self.m3DCamera.rect = m3DCameraRect;
    }

    /// <summary>
    /// Scales the rect the camera has now, so it expects that rect to have been reset to full size
    /// first. Called twice in a row, it shrinks the viewport twice.
    /// </summary>
    public void ReSet3DCameraRect()
    {
        if (!bChange)
        {
            return;
        }

        m3DCameraRect = MGameSystem.Self.m3DCamera.rect;
        if (mHScale != 0.0f)
        {
            m3DCameraRect.height *= mHScale;
            m3DCameraRect.y = 1 - m3DCameraRect.height - (1 - mHScale) / 2.0f;
        }
        else if (mWScale != 0.0f)
        {
            m3DCameraRect.x = (1 - mWScale) / 2.0f;
            m3DCameraRect.width *= mWScale;
        }
        MGameSystem.Self.m3DCamera.rect = m3DCameraRect;
    }
}
