/*
 * Holds the tutorial script loaded from an XML asset bundle, one NoviceData record per step, with
 * step n at list index n minus 1. TNoviceTuitionaData.Init must finish before any getter is used.
 * The getters take 1-based step, page and picture numbers and split the record's delimited strings
 * to pick the values for one page or picture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Description      : 新手教學資料
/// </summary>
public class NoviceData
{
    //頁數
    public byte Page;

    //內容
    public string Content;

    //圖片數量
    public byte PicCount;

    //X座標
    public string PointX;

    //Y座標
    public string PointY;

    //表情
    public byte Emotion;

    //方向
    public string ArrowDirection;

    //箭頭X座標
    public string ArrowX;

    //箭頭Y座標
    public string ArrowY;
}

public class TNoviceTuitionaData
{
    public static TNoviceTuitionaData Self;

    private List<NoviceData> mNoviceDataList;

    public TNoviceTuitionaData()
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public static IEnumerator Init()
    {
        // Self is assigned before the bundle callback fills the list, so a non-null Self does not
        // by itself mean the data is ready.
        if (Self != null)
            yield break;

        yield return true;

        Self = new TNoviceTuitionaData();
        // This waits for the bundle; FinishBundleData then receives its objects and parses the
        // NoviceTuitational XML.
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("NoviceTuitational", Self.FinishBundleData));
    }

    private void FinishBundleData(UnityEngine.Object[] iBundle)
    {
        mNoviceDataList = iBundle.XmlToData<List<NoviceData>>("NoviceTuitational");
    }

    /// <summary>
    /// 取得目前教學的長度
    /// </summary>
    public byte GetNoviceStepCount()
    {
        return (byte)mNoviceDataList.Count;
    }

    /// <summary>
    /// 取得該步驟最後一頁
    /// </summary>
    public byte GetPageCount(byte iStep)
    {
        return mNoviceDataList[iStep - 1].Page;
    }

    /// <summary>
    /// 取得圖片數量
    /// </summary>
    public byte GetPicCount(byte iStep)
    {
        return mNoviceDataList[iStep - 1].PicCount;
    }

    /// <summary>
    /// 取得背景范圍第一點
    /// </summary>
    public Vector3 GetPointOne(byte iStep, byte iPicIndex)
    {
        // PointX and PointY hold two comma-separated values per picture, first corner then second.
        // For picture 2 of a PointX of "-100,100,-50,50", this takes index 2 (-50) and GetPointTwo
        // takes index 3 (50).
        string[] aStrX = mNoviceDataList[iStep - 1].PointX.Split(',');
        string[] aStrY = mNoviceDataList[iStep - 1].PointY.Split(',');
        return new Vector3(float.Parse(aStrX[(iPicIndex - 1) * 2]), float.Parse(aStrY[(iPicIndex - 1) * 2]), 1);
    }

    /// <summary>
    /// 取得背景范圍第二點
    /// </summary>
    public Vector3 GetPointTwo(byte iStep, byte iPicIndex)
    {
        string[] aStrX = mNoviceDataList[iStep - 1].PointX.Split(',');
        string[] aStrY = mNoviceDataList[iStep - 1].PointY.Split(',');
        return new Vector3(float.Parse(aStrX[(iPicIndex - 1) * 2 + 1]), float.Parse(aStrY[(iPicIndex - 1) * 2 + 1]), 1);
    }

    /// <summary>
    /// 取得內容頁
    /// </summary>
    public string GetPageContent(byte iStep, byte iPage)
    {
        // A one-page step returns Content whole. Otherwise pages are separated by '|', so page 2
        // of "A|B" is "B".
        if (mNoviceDataList[iStep - 1].Page == 1)
        {
            return mNoviceDataList[iStep - 1].Content;
        }
        string[] aStrData = mNoviceDataList[iStep - 1].Content.Split('|');
        return aStrData[iPage - 1];
    }

    /// <summary>
    /// 取得該步驟表情
    /// </summary>
    public byte GetStepEmotion(byte iStep)
    {
        return mNoviceDataList[iStep - 1].Emotion;
    }

    /// <summary>
    /// 取得箭頭方向
    /// </summary>
    public byte GetArrowDirector(byte iStep, byte iPicIndex)
    {
        // With one picture or fewer, the field is a single value. Otherwise it is a
        // comma-separated list with one value per picture, indexed by picture minus 1.
        if (mNoviceDataList[iStep - 1].PicCount <= 1)
        {
            return byte.Parse(mNoviceDataList[iStep - 1].ArrowDirection);
        }
        string[] aStrData = mNoviceDataList[iStep - 1].ArrowDirection.Split(',');
        return byte.Parse(aStrData[iPicIndex - 1]);
    }

    /// <summary>
    /// 取得箭頭座標
    /// </summary>
    public Vector3 GetArrowPoint(byte iStep, byte iPicIndex)
    {
        if (mNoviceDataList[iStep - 1].PicCount <= 1)
        {
            return new Vector3(float.Parse(mNoviceDataList[iStep - 1].ArrowX), float.Parse(mNoviceDataList[iStep - 1].ArrowY), 0);
        }
        string[] aStrX = mNoviceDataList[iStep - 1].ArrowX.Split(',');
        string[] aStrY = mNoviceDataList[iStep - 1].ArrowY.Split(',');
        return new Vector3(float.Parse(aStrX[iPicIndex - 1]), float.Parse(aStrY[iPicIndex - 1]), 0);
    }
}
