/*
 * Spawns a cutscene prefab, plays or rewinds it, and tracks how long it stays active. TCutsceneMgr
 * is a lazily created singleton whose Init coroutine makes a "CutsceneMgr" GameObject carrying
 * MCutsceneUI. StartCutscene hides the main 3D camera and frees any previous cutscene object. It
 * then builds the new one at that camera's position through SetACR, starts it with PlayCutscene,
 * and reparents the car effect object under the cutscene camera. MCutsceneUI counts
 * mCloseCutsceneTime down each frame, and while GetActive is true both StartCutscene and
 * RewindCutscene refuse requests. Init must have finished before StartCutscene, which reads
 * Self.mCutsceneUI.
 */
using UnityEngine;
using System.Collections;

public class MCutsceneUI : MonoBehaviour
{
    /// <summary>
    /// Cutscene component of mActiveCRObj, filled by SetACR and cleared by FreeActiveCR;
    /// PlayCutscene, RewindPlayCutscene and GetTotalTime all test it for null before use.
    /// </summary>
    public Cutscene mCutscene;
    /// <summary>
    /// True from PlayCutscene or RewindPlayCutscene until the countdown in Update reaches zero;
    /// GetActive exposes it so the manager can reject overlapping requests.
    /// </summary>
    private bool bSetActive = false;
    private bool bStop;
    public GameObject mActiveCRObj;
    /// <summary>
    /// Seconds left before bSetActive drops, seeded from the cutscene's total time. Example: a 12 s
    /// cutscene at 60 fps loses about 0.0167 per frame and clears after roughly 720 frames.
    /// </summary>
    private float mCloseCutsceneTime;
    private bool bRewind = false;

    public bool bLoginRootFinish = false;

    void Awake()
    {
    }

    void Update()
    {
        // Both a normal play and a rewind set mCloseCutsceneTime to the cutscene's length,
        // and bSetActive becomes false only once that countdown runs out.
        if (mActiveCRObj && bSetActive)
        {
            // While mActiveCRObj is null the countdown does not advance, so bSetActive keeps
            // whatever value it had.
            mCloseCutsceneTime -= Time.deltaTime;

            if(mCloseCutsceneTime <= 0)
            {
                bSetActive = false;
                if(bRewind)
                {
                    bRewind = false;
                }
            }
        }
    }

    public void Init()
    {
    }

    public void Free()
    {
        // Destroys the whole CutsceneMgr object, which also takes any cutscene prefab that SetACR
        // parented under it.
        Destroy(gameObject);
    }

    public void PlayCutscene()
    {
        if (mCutscene == null)
        {
            Debug.Log("Can not be found Cutscene!!");
            return;
        }
        // The countdown starts from the full length just before Play, so the active window lasts
        // one pass of the cutscene.
        mCloseCutsceneTime = mCutscene.GetTotalTime();
        bSetActive = true;
        mCutscene.playing = false;
        mCutscene.Play();
    }

    public void RewindPlayCutscene()
    {
        if (mCutscene == null)
        {
            Debug.Log("Can not be found Cutscene!!");
            return;
        }
        // Unlike PlayCutscene this calls Rewind instead of Play and leaves playing untouched;
        // bRewind is cleared in Update once the countdown ends.
        bRewind = true;
        mCutscene.Rewind();
        mCloseCutsceneTime = mCutscene.GetTotalTime();
        bSetActive = true;
    }

    public void FreeActiveCR()
    {
        Destroy(mActiveCRObj);
        // When called from StartCutscene, the singleton's mCutsceneUI is this same component, so
        // this clears this component's own field.
        TCutsceneMgr.Self.mCutsceneUI.mActiveCRObj = null;
        // Destroy here removes only the Cutscene component; its GameObject was already passed to
        // Destroy on the line above.
        Destroy(mCutscene);
        mCutscene = null;
    }

    public void SetACR(string iCRName, Vector3 iPos)
    {
        // Builds the prefab named iCRName, places it at iPos, caches its Cutscene component,
        // parents it under CutsceneMgr and copies the 3D camera's viewport rect onto the prefab's
        // child Camera, so the prefab must contain one. The fields are overwritten, so any
        // previous object has to be freed first.
        mActiveCRObj = GBuild.BuildPrefab(iCRName);
        mActiveCRObj.transform.position = iPos;
        mCutscene = mActiveCRObj.gameObject.GetComponent<Cutscene>();

        //set parent to CutsceneMgr
        Extension.AddChild(TCutsceneMgr.Self.mCutsceneUI.gameObject, mActiveCRObj);
        //set clip same with render's 3Dcamera
        mActiveCRObj.GetComponentInChildren<Camera>().rect = MGameSystem.Self.m3DCamera.rect;
        
    }

    /// <summary>
    /// Same as the two-argument overload but also sets localScale, and it leaves the cutscene
    /// camera's rect as authored in the prefab.
    /// </summary>
    public void SetACR(string iCRName, Vector3 iPos, Vector3 iScale)
    {
        mActiveCRObj = GBuild.BuildPrefab(iCRName);
        mActiveCRObj.transform.position = iPos;
        mActiveCRObj.transform.localScale = iScale;
        mCutscene = mActiveCRObj.gameObject.GetComponent<Cutscene>();

        //set parent to CutsceneMgr
        Extension.AddChild(TCutsceneMgr.Self.mCutsceneUI.gameObject, mActiveCRObj);

    }

    /// <summary>
    /// Returns 0 when no cutscene is loaded, which a caller cannot tell apart from a zero-length
    /// cutscene.
    /// </summary>
    public float GetTotalTime()
    {
        if (mCutscene != null)
        {
            return mCutscene.GetTotalTime();
        }
        return 0;
    }

    public bool GetStop()
    {
        return bStop;
    }

    public bool GetActive()
    {
        return bSetActive;
    }
}

public class TCutsceneMgr
{
    public static TCutsceneMgr Self = null;
    public MCutsceneUI mCutsceneUI;
    /// <summary>
    /// Remembers the last root name passed to StartCutscene.
    /// </summary>
    private string mPreRootName;

    public static IEnumerator Init()
    {
        // The first yield defers creation by one frame; an Init that resumes after Self is already
        // set stops without building a second object.
        yield return true;
        if (Self != null)
            yield break;
        Self = new TCutsceneMgr();
        Self.mCutsceneUI = new GameObject("CutsceneMgr").AddComponent<MCutsceneUI>();
        Self.mCutsceneUI.Init();
    }

    public static IEnumerator Free()
    {
        if (Self == null)
            yield break;
        yield return true;
        Self.mCutsceneUI.Free();
        Self = null;
    }

    public bool StartCutscene(string iRootName)
    {
        if (Self.mCutsceneUI.GetActive())
        {
            //Cutscene still active.  reject play request.
            return false;
        }
        string aRootName = iRootName;

        mPreRootName = iRootName;
        Vector3 aS = Vector3.one, aDir = Vector3.one;

        // handle the effection of the car in Cutscene scene
        GameObject aCarEffObj = TActManage.Self.mActController.mEffectObj;
        // Detaching the effect first keeps it from being destroyed with the old cutscene, since a
        // previous StartCutscene parented it under that cutscene's camera.
        aCarEffObj.transform.parent = null;
        Extension.SetEulerAngles(aCarEffObj, Vector3.zero);
        
        //turn off main camera
        MGameSystem.Self.m3DCamera.gameObject.SetActive(false);

        // end the cutscene if one is running
        if (Self.mCutsceneUI.mActiveCRObj != null)
            Self.mCutsceneUI.FreeActiveCR();

        // The 3D camera is only disabled, not moved, so its position still serves as the spawn
        // point for the new cutscene.
        aS = MGameSystem.Self.m3DCamera.transform.position;

        Self.mCutsceneUI.SetACR(aRootName, aS);
        Self.mCutsceneUI.PlayCutscene();

        // The effect is parented under the new cutscene camera and given a fixed local offset, a
        // 1/1000 scale and zero rotation, so it follows that camera.
        Extension.AddChild(mCutsceneUI.mActiveCRObj.GetComponentInChildren<Camera>().gameObject, aCarEffObj);
        Extension.SetLocalPostion(aCarEffObj, new Vector3(0.00002380861f, -0.0000002826064f, 0.2184972f));
        Extension.SetLocalScale(aCarEffObj, new Vector3(0.001f, 0.001f, 0.001f));
        Extension.SetLocalEulerAngles(aCarEffObj, Vector3.zero);

        return true;
    }

    /// <summary>
    /// Rewinds the cutscene already built by StartCutscene and builds nothing new; without a prior
    /// build, RewindPlayCutscene logs and returns, yet this still returns true.
    /// </summary>
    public bool RewindCutscene()
    {
        if (Self.mCutsceneUI.GetActive())
        {
            return false;
        }
        Self.mCutsceneUI.RewindPlayCutscene();

        return true;
    }
}
