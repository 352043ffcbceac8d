/*
 * Holds one shared countdown and result panel: Init builds the "UI/InverseUI" prefab under the UI
 * anchor at z -120 and attaches and initialises MInverse. Free destroys it and clears Self.
 * SetActive shows or hides the panel through Self.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class TInverse
{
	public static TInverse Self = null;
	public MInverse mInverseUI;

	public TInverse()
	{}

	void Start()
	{
	}

	void Update()
	{
	}

    public static IEnumerator Init()
	{
		// A second Init returns while Self is set, so there is only one panel.
		if (Self != null) yield break; yield return true;
		Self = new TInverse();

        GameObject aInversePanelObj = GBuild.BuildPrefab("UI/InverseUI");
        aInversePanelObj.name = "InversePanel";
		MGameSystem.Self.GetAnchorObj().AddChild(aInversePanelObj);
		aInversePanelObj.transform.localScale = Vector3.one;
		aInversePanelObj.transform.localPosition = new Vector3(0, 0, -120);

        Self.mInverseUI = aInversePanelObj.AddComponent<MInverse>();
        Self.mInverseUI.Init();
	}
	
	public static IEnumerator Free()
	{
        if (Self == null) yield break; yield return true;

        UnityEngine.Object.DestroyObject(Self.mInverseUI.gameObject);
		
		Self = null;
	}

    public void SetActive(bool iActive)
    {
        Self.mInverseUI.gameObject.SetActive(iActive);
    }
}
