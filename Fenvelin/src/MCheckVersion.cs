/*
 * Runs a per-frame state machine that readies downloaded asset bundles before play. It loads a
 * delete list from the server and removes matching .unity3d files from the persistent data folder.
 * It then loads the server version data and waits for MSavedDataManager to read the local record
 * and call InitFinish. A game version other than mGameVersion shows an update message and stops in
 * Error. Otherwise it queues bundles that are missing on disk or flagged by the saved record,
 * fetches them one at a time over WWW, writes and records each, and ends in Complete. Resuming the
 * app during the download states restarts from CheckUpdateFiles.
 */
using UnityEngine;
using System.Collections.Generic;

public enum eGameDataCheck
{
    Wait,
    WaitDeleteData,
    DeleteData,
    InitInventory,
    WaitInventory,
    ParseInventory,
    CheckGameVersion,
    CheckUpdateFiles,
    GetUpdateFiles,
    WaitUpdateFiles,
    SaveUpdateFile,
    DownloadCompleted,
    GoToNextState,
    Error,
    Complete
}

public class MCheckVersion:MonoBehaviour
{
    private string mXmlVersion;
    /// <summary>
    /// Version built into this client; CheckGameVersion compares it as an exact string with the
    /// first entry's GameVersion, so any difference, older or newer, goes to Error.
    /// </summary>
    private string mGameVersion = "0.0.1.0";
    private eGameDataCheck mState = eGameDataCheck.Wait;
    /// <summary>
    /// Request for the current download; read only after isDone in WaitUpdateFiles and for its
    /// bytes in SaveUpdateFile.
    /// </summary>
    private WWW mWWW;
    /// <summary>
    /// Server base URL; a bundle name is appended directly with no separator, so the setting has to
    /// supply any trailing slash.
    /// </summary>
    private string mURL;

    // Save Data
    private MSavedDataManager mSavedDataMgr;

    //DeleteFile Record
    private List<DeleteData> mDeleteFileList;
    
    //Update File Record
    private List<BundleData> mUpdateFileList;
    /// <summary>
    /// Never changed in this class, so it stays 0; each saved entry is removed from the list,
    /// shifting the next one into slot 0.
    /// </summary>
    private byte mDownLoadIndex = 0;

    /// <summary>
    /// Set only through the public InitFinish and polled by the WaitInventory state.
    /// </summary>
    private bool bInitFinish = false;
    /// <summary>
    /// Only element 0 is read, and ParseInventory indexes it without a count check.
    /// </summary>
    private List<FunkyRacerVersion> mFunkyRacerVersion;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (mState == eGameDataCheck.Wait)
        {
            InitDeleteData();
            mState = eGameDataCheck.WaitDeleteData;
            return;
        }
        else if (mState == eGameDataCheck.WaitDeleteData)
        {
            // Idle until FinishDeleteBundleData runs; a failed load goes back to Wait.
            return;
        }
        else if (mState == eGameDataCheck.DeleteData)
        {
            DeleteData();
            // DeleteData runs synchronously, so inventory loading starts on the next frame.
            mState = eGameDataCheck.InitInventory;
        }
        else if (mState == eGameDataCheck.InitInventory)
        {
            // Init creates the saved-data manager and the empty queue and starts the version load;
            // both objects must exist before CheckUpdateFiles runs.
            Init();
            mState = eGameDataCheck.WaitInventory;
        }
        else if (mState == eGameDataCheck.WaitInventory)
        {
            if (bInitFinish)
            {
                mState = eGameDataCheck.ParseInventory;
            }
        }
        else if (mState == eGameDataCheck.ParseInventory)
        {
            mXmlVersion = mFunkyRacerVersion[0].GameVersion;
            mState = eGameDataCheck.CheckGameVersion;
        }
        else if (mState == eGameDataCheck.CheckGameVersion)
        {
            if (mXmlVersion != mGameVersion)
            {
                mState = eGameDataCheck.Error;
                MGameSystem.Self.StartCoroutine(TGameMessage.Init(TLanguageMgr.GetString(eStrEnum.VersionUpdate), eGameMessageFunction.OnVersionUpdataBtnClick));
            }
            else
            {
                Debug.Log("game up-to-date");
                mState = eGameDataCheck.CheckUpdateFiles;
            }
        }
        else if (mState == eGameDataCheck.CheckUpdateFiles)
        {
            // The list is filled only when empty, so a restart from OnApplicationPause keeps the
            // remaining queue instead of adding duplicates.
            if (mUpdateFileList.Count == 0)
            {
                CheckUpdateFiles();
            }
            if (mUpdateFileList.Count > 0)
            {
                mState = eGameDataCheck.GetUpdateFiles;
            }
            else
            {
                Debug.Log("no bundle update needed");
                mState = eGameDataCheck.GoToNextState;
            }
        }
        else if (mState == eGameDataCheck.GetUpdateFiles)
        {
            // Requests mURL plus the entry's name; with mDownLoadIndex at 0 this is always the
            // head of the queue.
            string aURL = mURL + mUpdateFileList[mDownLoadIndex].name;
            Debug.Log("get update file " + mUpdateFileList[mDownLoadIndex].name);
            mWWW = new WWW(aURL);
            mState = eGameDataCheck.WaitUpdateFiles;
        }
        else if (mState == eGameDataCheck.WaitUpdateFiles)
        {
            // A failed or empty download goes back to GetUpdateFiles, so the same entry is
            // requested again.
            if (mWWW.isDone)
            {
                // Retries carry no count, so a download that keeps failing is requested again on
                // every pass through GetUpdateFiles.
                if (mWWW.error != null)
                {
                    Debug.Log("wait missing " + mWWW.error);
                    mState = eGameDataCheck.GetUpdateFiles;
                }
                else
                {
                    Debug.Log("download missing file " + mURL + " completed");
                    if (mWWW.bytes == null || mWWW.bytes.Length == 0)
                    {
                        Debug.Log("nothing");
                        mState = eGameDataCheck.GetUpdateFiles;
                    }
                    else
                    {
                        mState = eGameDataCheck.SaveUpdateFile;
                    }
                }
            }
        }
        else if (mState == eGameDataCheck.SaveUpdateFile)
        {
            // GetBundlePath returns null for names that resolve outside persistentDataPath; such
            // an entry is neither written nor recorded, but it is still removed from the queue and
            // counted.
            string aPath = GetBundlePath(mUpdateFileList[mDownLoadIndex].name);
            if (aPath == null)
            {
                Debug.Log("Bundle name outside data folder : " + mUpdateFileList[mDownLoadIndex].name);
            }
            else
            {
                Debug.Log(aPath);
                System.IO.File.WriteAllBytes(aPath, mWWW.bytes);

                // Record Download Update data
                mSavedDataMgr.DownloadCompleted(mUpdateFileList[mDownLoadIndex].name, mUpdateFileList[mDownLoadIndex].version);
            }

            // Removing the head keeps index 0 on the next file. Example: three queued entries take
            // three Get/Wait/Save cycles and leave Count at 0.
            mUpdateFileList.RemoveAt(mDownLoadIndex);

            // 更新已下載數量
            TFadeBlack.Self.mUI.UpdateDownCount();

            if (mUpdateFileList.Count > 0)
            {
                mState = eGameDataCheck.GetUpdateFiles;
            }
            else
            {
                Debug.Log("download all update files completed");

                // The saved record is written once after the last file rather than after each
                // download.
                mSavedDataMgr.WriteSavedData();
                mState = eGameDataCheck.GoToNextState;
            }
        }
        else if (mState == eGameDataCheck.GoToNextState)
        {
            mState = eGameDataCheck.Complete;
            // Count is 0 on both paths into this state, so the update window is hidden with a zero
            // count.
            TFadeBlack.Self.mUI.SetUpdateBundleActive(false, mUpdateFileList.Count);
        }
        else if (mState == eGameDataCheck.Error)
        {
            Debug.Log("Check Version Error!!");
        }
        else if (mState == eGameDataCheck.Complete)
        {
        }
    }

    /// <summary>
    /// Unity passes true when the app pauses and false when it resumes. On resume, an offline
    /// device gets a disconnect message and the state is left alone; otherwise a run in a download
    /// state restarts from CheckUpdateFiles. On pause, any open TGameMessage is freed.
    /// </summary>
    void OnApplicationPause(bool focusStatus)
    {
        // Retry Network
        if (!focusStatus)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                MGameSystem.Self.StartCoroutine(TGameMessage.Init(TLanguageMgr.GetString(eStrEnum.ERROR_DISCONNECT), eGameMessageFunction.OnCheckBundleBtnClick));
                return;
            }

            // These states are not restarted. The earlier states have not loaded or checked the
            // version data yet, and Error and Complete are final.
            if (mState == eGameDataCheck.Wait ||
                mState == eGameDataCheck.WaitDeleteData ||
                mState == eGameDataCheck.DeleteData ||
                mState == eGameDataCheck.CheckGameVersion ||
                mState == eGameDataCheck.InitInventory ||
                mState == eGameDataCheck.WaitInventory ||
                mState == eGameDataCheck.ParseInventory ||
                mState == eGameDataCheck.Error ||
                mState == eGameDataCheck.Complete)
            {
                return;
            }

            Fenvelin.Network.TSDebug.info("Bakc Game Re CheckUpdateFiles!!");
            // The queue is kept, so the restart re-requests the current head entry; the next
            // GetUpdateFiles replaces mWWW, discarding any bytes already fetched.
            mState = eGameDataCheck.CheckUpdateFiles;
        }
        else
        {
            if (TGameMessage.Self != null)
            {
                MGameSystem.Self.StartCoroutine(TGameMessage.Free());
            }
        }
    }

    void InitDeleteData()
    {
        Debug.Log("InitDeleteData");
        // The load receives the URL as an argument, so setting mURL afterwards does not affect it;
        // the result arrives in FinishDeleteBundleData.
        MGameSystem.Self.StartCoroutine(
            GLoadBundle.LoadServerAssetBundle(  TGameSetting.Self.mURL , "DeleteData",
                                              new GLoadBundle.OnLoadBundleFinish(FinishDeleteBundleData)));

        mURL = TGameSetting.Self.mURL;
    }

    void FinishDeleteBundleData(Object[] iBundle)
    {
        // A failed load gives null; Wait loads the delete list again.
        if (iBundle == null)
        {
            mState = eGameDataCheck.Wait;
            return;
        }
        // DeleteData matches each entry's Name with ".unity3d" appended.
        mDeleteFileList = Extension.XmlToData<List<DeleteData>>(iBundle, "DeleteData");
        mState = eGameDataCheck.DeleteData;
        Debug.Log("FinishDeleteBundleData");
    }

    void Init()
    {
        // Each call adds a new SaveBundleMgr child and a fresh empty queue; the manager is reached
        // afterwards only through mSavedDataMgr.
        GameObject aObj = new GameObject("SaveBundleMgr");
        mSavedDataMgr = aObj.AddComponent<MSavedDataManager>();
        Extension.AddChild(gameObject, aObj);

        mUpdateFileList = new List<BundleData>();

        MGameSystem.Self.StartCoroutine(
            GLoadBundle.LoadServerAssetBundle(  TGameSetting.Self.mURL ,  "FunkyRacerVersion",
                                                new GLoadBundle.OnLoadBundleFinish(FinishBundleData)));

        mURL = TGameSetting.Self.mURL;
    }

    void FinishBundleData(Object[] iBundle)
    {
        // A failed load gives null, so the version data is requested again.
        if (iBundle == null)
        {
            MGameSystem.Self.StartCoroutine(
                GLoadBundle.LoadServerAssetBundle(  mURL ,  "FunkyRacerVersion",
                                                    new GLoadBundle.OnLoadBundleFinish(FinishBundleData)));
            return;
        }
        mFunkyRacerVersion = Extension.XmlToData<List<FunkyRacerVersion>>(iBundle, "FunkyRacerVersion");
        // ReadSavedData receives the first version entry; WaitInventory then waits for InitFinish.
        MGameSystem.Self.StartCoroutine(mSavedDataMgr.ReadSavedData(mFunkyRacerVersion[0]));
    }

    public void InitFinish()
    {
        bInitFinish = true;
    }

    /// <summary>
    /// Walks every bundle in the first version entry, skipping names GetBundlePath rejects. A
    /// missing file is queued and added to the saved record, which is written once if anything was
    /// added. A present file is queued, without being re-added, only when IsDownloadNeeded returns
    /// true for its name and version. The window opens with the queue size: two missing plus one
    /// flagged gives 3.
    /// </summary>
    void CheckUpdateFiles()
    {
        string aFilePath = string.Empty;
        bool bNeedWrite = false; ;

        for (int i = 0; i < mFunkyRacerVersion[0].BundleDatas.Length; i++)
        {
            aFilePath = GetBundlePath(mFunkyRacerVersion[0].BundleDatas[i].name);
            if (aFilePath == null)
            {
                Debug.Log("Bundle name outside data folder : " + mFunkyRacerVersion[0].BundleDatas[i].name);
                continue;
            }
            if (!System.IO.File.Exists(aFilePath))
            {
                Debug.Log("Bundle Not Found : Need DownLoad " + mFunkyRacerVersion[0].BundleDatas[i].name + " " + mFunkyRacerVersion[0].BundleDatas[i].version);

                BundleData aBundle = new BundleData();
                aBundle.name = mFunkyRacerVersion[0].BundleDatas[i].name;
                aBundle.version = mFunkyRacerVersion[0].BundleDatas[i].version;
                mUpdateFileList.Add(aBundle);

                mSavedDataMgr.AddSaveData(aBundle);
                bNeedWrite = true;
            }
            else if (mSavedDataMgr.IsDownloadNeeded(mFunkyRacerVersion[0].BundleDatas[i].name, mFunkyRacerVersion[0].BundleDatas[i].version))
            {
                Debug.Log("Bundle Ver Not Match : Need DownLoad " + mFunkyRacerVersion[0].BundleDatas[i].name + " " + mFunkyRacerVersion[0].BundleDatas[i].version);

                BundleData aBundle = new BundleData();
                aBundle.name = mFunkyRacerVersion[0].BundleDatas[i].name;
                aBundle.version = mFunkyRacerVersion[0].BundleDatas[i].version;
                mUpdateFileList.Add(aBundle);
            }
        }

        if (bNeedWrite)
        {
            mSavedDataMgr.WriteSavedData();
        }

        // Popup The Bundle Update Window
        if (mUpdateFileList.Count > 0)
        {
            TFadeBlack.Self.mUI.SetUpdateBundleActive(true, mUpdateFileList.Count);
        }
    }

   public eGameDataCheck GetCheckVersionState()
    {
        return mState;
    }

    /// <summary>
    /// Returns persistentDataPath plus "/" plus iName, or null for null or empty names and for
    /// names whose full path leaves the folder or equals it. Example: "a/../../x" resolves above
    /// the base and gives null. The unnormalized path is returned, not aFull.
    /// </summary>
    private string GetBundlePath(string iName)
    {
        if (string.IsNullOrEmpty(iName))
            return null;
        string aPath = Application.persistentDataPath + "/" + iName;
        string aBase = System.IO.Path.GetFullPath(Application.persistentDataPath + "/");
        string aFull = System.IO.Path.GetFullPath(aPath);
        if (aFull.Length <= aBase.Length || !aFull.StartsWith(aBase, System.StringComparison.Ordinal))
            return null;
        return aPath;
    }

    void DeleteData()
    {
        // Only files directly inside persistentDataPath are checked, not subfolders.
        string[] files = System.IO.Directory.GetFiles(Application.persistentDataPath);

        string aFile = null;
        for (int i = 0; i < files.Length; i++)
        {
            aFile = System.IO.Path.GetFileName(files[i]);
            for (int a = 0; a < mDeleteFileList.Count; a++)
            {
                // A file is deleted when its name equals a listed Name plus ".unity3d", e.g. Name
                // "Track" deletes "Track.unity3d"; the break stops after the first match so the
                // same file is not deleted twice.
                if (mDeleteFileList[a].Name + ".unity3d" == aFile)
                {
                    Debug.Log("!!!!Delete Files!!!!");
                    System.IO.File.Delete(files[i]);
                    break;
                }
            }
        }
    }

}
