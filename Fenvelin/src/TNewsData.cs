/*
 * Loads the news list once from the XML in the NewsData asset bundle and returns it through
 * GetData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Description      : 新聞資料
/// </summary>
public class TNewsData
{
    public static TNewsData Self;

    private List<NewsData> mNewsDataList;

    public TNewsData()
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public static IEnumerator Init()
    {
        if (Self != null)
            yield break;

        yield return true;

        Self = new TNewsData();
        // GetData returns null until FinishBundleData has stored the parsed list.
        yield return MGameSystem.Self.StartCoroutine(GLoadBundle.LoadAssetBundle("NewsData", Self.FinishBundleData));
    }

    /// <summary>
    /// 下載XML
    /// </summary>
    private void FinishBundleData(UnityEngine.Object[] iBundle)
    {
        mNewsDataList = iBundle.XmlToData<List<NewsData>>("NewsData");
    }

    /// <summary>
    /// 取得資料
    /// </summary>
    public List<NewsData> GetData()
    {
        return mNewsDataList;
    }
}
