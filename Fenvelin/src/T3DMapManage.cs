/*
 * Creates the single T3DMapManage on the first Init, attaches M3DMapManage to the "3DAct/3DMap"
 * child of the 3D act object and starts its setup without waiting for it; Free destroys that
 * object and clears Self.
 */
using UnityEngine;

public class T3DMapManage {
    public static T3DMapManage Self;
    public M3DMapManage m3DMapUI;

    void Start() {
    }

    void Update() {
    }

    public static System.Collections.IEnumerator Init() {
        if (Self != null)
            yield break;
        else
            yield return true;

        Self = new T3DMapManage();

        GameObject MapObj = MGameSystem.Self.Get3DActObj().GetChildGameObject("3DAct/3DMap");
        Self.m3DMapUI = MapObj.AddComponent<M3DMapManage>();
        MGameSystem.Self.StartCoroutine(Self.m3DMapUI.Init());
    }

    public static System.Collections.IEnumerator Free() {
        if (Self == null)
            yield break;
        else
            yield return true;

        GameObject.DestroyObject(Self.m3DMapUI.gameObject);
        Self = null;
    }
}
