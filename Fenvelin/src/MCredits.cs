/*
 * Credits panel component: Init sets the Title sprite's atlas and routes btn_Back clicks to
 * OnBtnClick, which hides the panel through the TCredits singleton.
 */
using UnityEngine;

public class MCredits:MonoBehaviour
{
    public UIAtlas mAtlas;
    private UIButtonMessage mBackBtn;

    // Use this for initialization
    void Start()
    {
    }

    public void Init()
    {
        Extension.SetChildSrpiteAtlas(gameObject, "Title", mAtlas);

        mBackBtn = Extension.GetChildGameObject(gameObject, "btn_Back").AddComponent<UIButtonMessage>();
        mBackBtn.functionName = "OnBtnClick";
        mBackBtn.target = gameObject;
        mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnBtnClick(GameObject iObj)
    {
        switch (iObj.name)
        {
            case "btn_Back":   
                TCredits.Self.SetActive(false);                
                break;
        }
    }
}
