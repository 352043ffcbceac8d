/*
 * Plain data holders: a game version with bundle name/version pairs, a name to delete, and a saved
 * list of bundles.
 */
using System;
using System.Collections.Generic;

public class FunkyRacerVersion
{
    public String GameVersion;
    public BundleData[] BundleDatas;

}
public class BundleData
{
    public String name;
    public String version;
}
public class DeleteData
{
    public String Name;
}

public class SavedData
{
    public List<BundleData> bundles;
}
