using UnityEngine;

public class TGameSetting 
{
    public static TGameSetting Self = new TGameSetting();
    const float cPowerBase = 13f;
    const float cMissBase = 40f;

    public string mURL;
    public string cFBURL = "http://www.facebook.com/FunkyRacer";

    public string cAndroidURL = "FunkyRacerBundle/Android/";
    public string cIOSURL = "FunkyRacerBundle/IOS/";

    public string mLanguage;

    public string mHostIP = string.Empty;
    public string mCountry = string.Empty;

    public TGameSetting()
    {

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
                mLanguage = "zh";
                mCountry = "tw";
                break;
            case SystemLanguage.English:
                mLanguage = "en";
                break;
            default:
                mLanguage = "en";
                break;

        }

    }

    public void SetBundleURL(string iURL)
    {

#if UNITY_IOS
        mURL = iURL + cIOSURL + mLanguage + "/";
#else
        mURL = iURL + cAndroidURL + mLanguage + "/";
#endif
        mHostIP = iURL;
      
    }

    public float CarRacePowerMath(float iPower)
    {
        float aScore = cPowerBase - (iPower * 25f + 300f) / (2 * iPower + 500f);
        aScore = aScore / 100f;
        return aScore;
    }
    public float CarRaceSpeedMath(float iSpeed)
    {
        return (35f * (iSpeed - 10f) + 50000f) / (60f * (iSpeed - 10f) + 10000f);
    }
    public float CarRaceLuckyMath(float iLucky)
    {
        float aScore = (iLucky + 80f) / (0.2f * iLucky + 80f);
        if (aScore >= 3.5f)
        {
            aScore = 3.5f;
        }
        return aScore;
    }

    public float CarRaceMissMath(float iLucky)
    {
        float aScore = cMissBase - (iLucky * 10f + cMissBase) / (0.5f * iLucky + 45f);
        if (aScore >= cMissBase)
        {
            aScore = cMissBase;
        }
        return aScore;
    }

}
