/*
 * Keeps two static singletons that coroutines build and tear down: TActManage puts the 3DAct
 * prefab under MGameSystem's 3D act object and attaches MActManage, and TCarManage puts the
 * CarPanel prefab under the UI anchor and attaches MCarManage. Each Init returns at once if its
 * Self already exists; otherwise it yields one step and then builds. Each Free returns if Self is
 * null, yields once, destroys the controller's GameObject and clears Self, so a later Init can
 * build again.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class TActManage
{
    // static
    public static TActManage Self;
    // 控制元件
    public MActManage mActController;
    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
    }
    void Update()
    {
    }

    public static IEnumerator Init()
    {
        if (Self != null)
            yield break;

        yield return true;

        Self = new TActManage();
        GameObject a3DActObj = GBuild.BuildPrefab("UI/3DAct");
        a3DActObj.name = "3DAct";
        Extension.AddChild(MGameSystem.Self.Get3DActObj(), a3DActObj);
        Extension.SetLocalPostion(a3DActObj, new Vector3(0.1105957f, -0.2778378f, 1.672451f));
        Self.mActController = a3DActObj.AddComponent<MActManage>();
        // The object is turned off before MActManage.Init runs, so Init runs on an inactive object
        // and the 3D act stays hidden until SetActive(true).
        Self.SetActive(false);
        Self.mActController.Init();
    }

    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;

        yield return true;

        // The car object is handed back to the garage before the 3DAct hierarchy is destroyed.
        Self.mActController.ReCarObjToGarage();

        GameObject.DestroyObject(Self.mActController.gameObject);
        Self = null;
    }

    public void SetActive( Boolean iActive )
    {
        mActController.gameObject.SetActive(iActive);
    }
}

public class TCarManage
{
    // static
    public static TCarManage Self;
    // 控制元件
    public MCarManage mCarController;
    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
    }
    void Update()
    {
    }
    public static IEnumerator Init()
    {
        if (Self != null)
            yield break;

        yield return true;

        Self = new TCarManage();
        GameObject aCarPanelObj = GBuild.BuildPrefab("UI/CarPanel");
        aCarPanelObj.name = "CarPanel";
        Extension.AddChild(MGameSystem.Self.GetAnchorObj(), aCarPanelObj);
        aCarPanelObj.transform.localScale = Vector3.one;
        // A z of -100 places the panel in front of other anchor children at depth 0.
        aCarPanelObj.transform.localPosition = new Vector3(0, 0, -100);
        Self.mCarController = aCarPanelObj.AddComponent<MCarManage>();
        // MCarManage.Init runs in the same step as AddComponent, so the car, camera and probes are
        // set before the first FixedUpdate.
        Self.mCarController.Init();
    }

    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;

       yield return true;

        GameObject.DestroyObject(Self.mCarController.gameObject);
        Self = null;
    }
}
