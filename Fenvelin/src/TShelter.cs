/*
 * Builds the UI/DPI prefab under the UI anchor at z -950 and adds MShelter. It runs MShelter's
 * Init straight away, which adjusts the bars and the 3D camera's viewport for the screen's aspect
 * ratio. Any Init after Self is set returns at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TShelter
{
    public static TShelter Self;
    public MShelter mShelterUI;

    private void Start()
    {

    }

    private void Update()
    {

    }

    public static IEnumerator Init()
    {
        if (Self != null)
        {
            yield break;
        }
        yield return true;

        Self = new TShelter();

        GameObject aBarObj = GBuild.BuildPrefab("UI/DPI");
        aBarObj.name = "DPI";
        Extension.AddChild(MGameSystem.Self.GetAnchorObj(), aBarObj);
        aBarObj.transform.localPosition = new Vector3(0, 0, -950);
        aBarObj.transform.localScale = Vector3.one;
        Self.mShelterUI = aBarObj.AddComponent<MShelter>();
        Self.mShelterUI.Init();
    }
}
