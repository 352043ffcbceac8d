/*
 * Singleton holder for the version check: Init creates a CheckVersionMgr object with
 * MCheckVersion, whose Update runs the whole check, and Free destroys that object one frame later
 * and clears Self.
 */
using UnityEngine;
using System.Collections;

public class TCheckVersion
{
    public static TCheckVersion Self = null;
    public MSavedDataManager mSaveDataMgr;
    public MCheckVersion mCheckVersion;
    
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static IEnumerator Init()
    {
        if (Self != null)
            yield break;
        yield return true;
        Self = new TCheckVersion();

        // Init Check Version
        GameObject aObj = new GameObject("CheckVersionMgr");
        Self.mCheckVersion = aObj.AddComponent<MCheckVersion>();
    }

    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;
        yield return true;
        if (Self != null)
        {
            GameObject.Destroy(Self.mCheckVersion.gameObject);
        }
        Self = null;
    }

    /// <summary>
    /// Deactivating the object stops MCheckVersion's Update, freezing its state machine in place.
    /// </summary>
    public void SetActive(bool iActive)
    {
        mCheckVersion.gameObject.SetActive(iActive);
    }
}
