using UnityEngine;
using Fenvelin.Network;

/// <summary>
/// Saves and loads local XML files through the library's TSXmlSaveLoad. The kind picks the folder;
/// callers use only Persistent (local data), which lives under Application.persistentDataPath.
/// </summary>
public static class XmlSaveLoad<T>
{
	public static void SaveXML(EXMLKind iKind, string iFileName, T iData)
	{
		// TSXmlSaveLoad.SaveXML puts XmlSaveLoadSet.mPath in front of the file name.
		XmlSaveLoadSet.mPath = GetPath(iKind);
		TSXmlSaveLoad<T>.SaveXML(iFileName, iData);
	}

	/// <summary>
	/// default(T), null for classes, when the file does not exist.
	/// </summary>
	public static T LoadXml(EXMLKind iKind, string iFileName)
	{
		return TSXmlSaveLoad<T>.LoadXml(GetPath(iKind) + "/" + iFileName);
	}

	private static string GetPath(EXMLKind iKind)
	{
		return Application.persistentDataPath;
	}
}
