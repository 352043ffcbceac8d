/*
 * Creates the role-creation screen: Init builds the CreateCarUI prefab under the UI anchor,
 * attaches MCreateRole, then loads the CreateCarLA bundle. FinishAtlasBundle takes the UIAtlas
 * from that bundle, so MCreateRole.Init runs only after its atlas is set, and then shows the
 * screen. Free destroys the screen one frame later and clears Self.
 */
using UnityEngine;
using System.Collections;

public class TCreateFlow
{
    public static TCreateFlow Self = null;
    public MCreateRole mUI;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static IEnumerator Init()
    {
        #region init mMainMenu
        if (Self != null)
            yield break;
        yield return true;
        Self = new TCreateFlow();

        GameObject aObj = GBuild.BuildPrefab("UI/CreateCarUI");
        aObj.name = "Create";
        Self.mUI = aObj.AddComponent<MCreateRole>();
        Extension.AddChild(MGameSystem.Self.GetAnchorObj(), aObj);
        aObj.transform.localPosition = new Vector3(0, 0, -25);
        aObj.transform.localScale = Vector3.one;

        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("CreateCarLA", new GLoadBundle.OnLoadBundleFinish(Self.FinishAtlasBundle)));
        
        #endregion
    }

    void FinishAtlasBundle(Object[] iBundle)
    {
        // Self and this are the same instance here, since Init passed Self's method as the
        // callback.
        GameObject aObj = Extension.Load(iBundle, "CreateCarLA", typeof(GameObject)) as GameObject;
        Self.mUI.mAtlas = aObj.GetComponent<UIAtlas>();

        Self.mUI.Init();
        Self.SetActive(true);        
    }

    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;
        yield return true;
        GameObject.DestroyObject(Self.mUI.gameObject);
        Self = null;
    }

    public void SetActive(bool iActive)
    {
        mUI.gameObject.SetActive(iActive);
    }

}
