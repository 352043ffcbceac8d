/*
 * Loads lines of the form "id<TAB>text" from the language resource chosen by
 * TGameSetting.mLanguage into a static dictionary. The file is parsed again only when a different
 * asset instance is loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TLanguageMgr 
{
    static Dictionary<int, string> mStrDictionary = new Dictionary<int, string>();
    static int mTextAssetID = 0;

    public static void Init()
    {
        TextAsset aFile = GBuild.Load("Languages/" + TGameSetting.Self.mLanguage) as TextAsset;
        int aNewID = aFile.GetInstanceID();
        if (aNewID != mTextAssetID)
        {
            mTextAssetID = aNewID;

            string aTextString = aFile.text;

            string[] aStrRowList = aTextString.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < aStrRowList.Length; i++)
            {
                string[] aStrData = aStrRowList[i].Split('\t');

                // For example, the line "12\tHello" stores key 12. A repeated id overwrites the
                // earlier entry, and a line with no tab throws.
                mStrDictionary[int.Parse(aStrData[0])] = aStrData[1];
            }

        }
    }


    public static string GetString(eStrEnum iEnum)
    {

        // Rejects values at or above the enum's value count. Any value missing from the file still
        // throws KeyNotFoundException.
        if ((int)iEnum >= Enum.GetValues(typeof(eStrEnum)).Length)
        {
            return "Data No Str";
        }


        return mStrDictionary[(int)iEnum];
    }
}
