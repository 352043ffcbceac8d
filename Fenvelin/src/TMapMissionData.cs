/*
 * Turns one MissionData record into the runtime settings of a map mission by parsing its
 * comma-separated fields. The constructor reads the group counts and builds the list of non-empty
 * groups. It caps the coin count and scatters coins over the mCount slots, then reads obstacle ID
 * and chance pairs. Last it copies the scene, speed, NPC and timer values and, for hit or gather
 * missions, the clear item.
 */
using UnityEngine;

public class TMapMissionData
{
    public byte mCount = 0;
    public byte mArrayCount = 0;
    public eMissionMode mMissionMode;
    public eMapRandomMode mRandomMode;
    public float mLifeColdTime;
    public byte mLifeCount = 0;
    public byte[] mGroupCountAy = null;
    public byte[] mGroupIndexAy = null;
    public ObsData[] mObsGroup = null;
    public int[] mObsChance = null;
    public int mObsChanceCount = 0;
    public byte mSceneCount = 0;
    public byte mMapExteriorIndex = 0;
    public eMapWeather mWeather;
    public eSceneTime mSceneTime;
    public float mMapSpeed = 0;
    public int mAI;
    public NPCData mNPCData = null;
    public float mMissBaseValue = 0;
    public float mMapTimer = 0;
    public string mGatherItemName = null;
    public int mGatherItemID = 0;
    public byte mGatherItemCount = 0;
    float mTestTimer;
    public byte mCoinCount = 0;
    public bool[] bCoinAy;

    public TMapMissionData() { }

    public TMapMissionData(MissionData iData)
    {
        mMissionMode = (eMissionMode)iData.Mode; ;

        mArrayCount = iData.GroupCount;
        mGroupCountAy = new byte[mArrayCount];
        mLifeCount = iData.Life;
        mLifeColdTime = 3;

        // Random mode values of 2 or more become EASYMODE; lower values are cast directly.
        if (iData.RandomMode >= 2)
        {
            mRandomMode = eMapRandomMode.EASYMODE;
        }
        else
        {
            mRandomMode = (eMapRandomMode)iData.RandomMode;
        }

        // Only the first mArrayCount entries are read: "3,0,5" with three groups gives counts
        // {3,0,5} and mCount 8. mCount is a byte, so a total above 255 wraps.
        string[] aAyStr = iData.GroupCountStr.Split(',');
        for (int i = 0; i < mArrayCount; i++)
        {
            mGroupCountAy[i] = (byte)int.Parse(aAyStr[i]);
            mCount += mGroupCountAy[i];
        }

        ReSetGroupIndex();

        mCoinCount = iData.CoinCount;
        // Capping coins at mCount lets the loop in InitCoinAy finish, since that loop needs that
        // many distinct slots.
        if (mCoinCount > mCount)
        {
            mCoinCount = mCount;
            Debug.Log("Coin Count Out of Range!!");
        }

        InitCoinAy();

        aAyStr = null;
        // Entries alternate between ID and chance: "101,300,102,700" gives two obstacles with
        // chances 300 and 700, which sum to 1000.
        aAyStr = iData.ObsStr.Split(',');
        mObsGroup = new ObsData[aAyStr.Length / 2];
        mObsChance = new int[aAyStr.Length / 2];
        int aObsIndex = 0;
        int aChanceIndex = 0;
        for (int i = 0; i < aAyStr.Length; i++)
        {
            if (i % 2 == 0)
            {
                mObsGroup[aObsIndex] = TObsData.Self.SearchObsDataByID(int.Parse(aAyStr[i]));
                Debug.Log("Obs ID = " + mObsGroup[aObsIndex].ID);
                aObsIndex++;
            }
            else
            {
                mObsChance[aChanceIndex] = int.Parse(aAyStr[i]);
                mObsChanceCount += mObsChance[aChanceIndex];
                aChanceIndex++;
            }
        }

        if (mObsChanceCount > 1000)
        {
            Debug.Log("障礙物機率總和超過1000");
        }

        mWeather = (eMapWeather)iData.Weather;
        mSceneTime = (eSceneTime)iData.SceneTime;
        mMapExteriorIndex = (byte)iData.SceneType;
        mSceneCount = (byte)iData.SceneCount;
        mMapSpeed = iData.MapSpeed;

        mAI = iData.AI;
        mNPCData = TNPCData.Self.SearchNPCDataByID(mAI);

        mMissBaseValue = iData.FaultPerCent;
        mMapTimer = iData.Timer;
        if (mMissionMode == eMissionMode.HIT || mMissionMode == eMissionMode.GATHER)
        {
            // ClearItem holds an obstacle ID and a count, such as "5,10"; the item name comes from
            // that obstacle's data.
            string[] aTestAy = iData.ClearItem.Split(',');
            if (aTestAy.Length != 2)
            {
                Debug.Log("ClearItem Data Error!!");
            }
            else
            {
                mGatherItemID = int.Parse(aTestAy[0]);
                mGatherItemCount = byte.Parse(aTestAy[1]);
                ObsData aTestObsData = TObsData.Self.SearchObsDataByID(mGatherItemID); ;
                mGatherItemName = aTestObsData.Name;
            }
        }
    }

    /// <summary>
    /// Builds mGroupIndexAy from the indices of groups with a non-zero count, in two passes: the
    /// first counts them to size the array, the second fills it. Counts {3,0,5} give {0,2}. It
    /// returns the field itself.
    /// </summary>
    public byte[] ReSetGroupIndex()
    {
        int arrlen = 0;

        for (int i = 0; i < mArrayCount; i++)
        {
            if (mGroupCountAy[i] > 0)
            {
                arrlen++;
            }
        }
        System.Array.Resize(ref mGroupIndexAy, arrlen);

        arrlen = 0;
        for (int i = 0; i < mArrayCount; i++)
        {
            if (mGroupCountAy[i] > 0)
            {
                mGroupIndexAy[arrlen] = (byte)i;
                arrlen++;
            }
        }
        return mGroupIndexAy;
    }
    void InitCoinAy()
    {
        bCoinAy = new bool[mCount];
        if (mCoinCount == 0)
        {
            return;
        }
        byte aCoinBookkeeping = 0;

        float aCoinPerCent;
        // With 2 coins over 8 slots the chance is 25 percent. When every slot takes a coin the
        // chance is 100, so every draw passes and the slots fill in order.
        if (mCoinCount == mCount)
        {
            aCoinPerCent = 100;
        }
        else
        {
            aCoinPerCent = (float)mCoinCount / (float)mCount;
            aCoinPerCent *= 100;
        }

        int aTestIndex = 0;
        mTestTimer = Time.time;
        while (true)
        {
            // The int overload returns 0 to 100 inclusive, so a 25 percent chance passes on 26 of
            // the 101 values.
            float aRandom = Random.Range(0, 101);
            bool aCoinFlag = false;
            if (aRandom <= aCoinPerCent)
            {
                aCoinFlag = true;
            }
            // Slots are visited in a cycle that wraps back to 0, and a slot that already holds a
            // coin is not counted twice.
            if (aCoinFlag && !bCoinAy[aTestIndex])
            {
                bCoinAy[aTestIndex] = true;
                aCoinBookkeeping++;
            }
            if (aCoinBookkeeping >= mCoinCount)
            {
                break;
            }
            aTestIndex++;
            if (aTestIndex >= mCount)
            {
                aTestIndex = 0;
            }
        }
        mTestTimer = Time.time - Time.fixedTime;
    }
}
