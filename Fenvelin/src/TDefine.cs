/*
 * Holds four static boolean switches with their default values.
 */
using UnityEngine;

public static class TDefine
{
    public static bool bLoginKakao = false;
    public static bool bUseServer = true;
    public static bool bUseBundle = true;
    public static bool bLoginFacebook = true;
}
