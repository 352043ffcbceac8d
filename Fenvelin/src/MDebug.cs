/*
 * Copies TSDebug.getAllInfo() into the Drag/Label text every frame, using the label that Init
 * looks up.
 */
using UnityEngine;
using Fenvelin.Network;

public class MDebug : MonoBehaviour
{
    public UILabel mDebuglog;
    void Start()
    {

    }

    void Update()
    {
        mDebuglog.text = TSDebug.getAllInfo();
    }

    public void Init()
    {
        mDebuglog = Extension.GetChildGameObject(gameObject, "Drag/Label").GetComponent<UILabel>();
    }

}
