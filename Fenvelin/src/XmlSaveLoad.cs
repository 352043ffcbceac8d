using UnityEngine;
using Fenvelin.Network;

/// <summary>
/// Saves and loads local XML files through the library's TSXmlSaveLoad. Every kind is local:
/// callers use only Persistent, which lives under Application.persistentDataPath.
/// </summary>
public static class XmlSaveLoad<T>
{
	public static void SaveXML(EXMLKind iKind, string iFileName, T iData)
	{
		// TSXmlSaveLoad.SaveXML puts XmlSaveLoadSet.mPath in front of the file name.
		XmlSaveLoadSet.mPath = Application.persistentDataPath;
		TSXmlSaveLoad<T>.SaveXML(iFileName, iData);
	}

	/// <summary>
	/// default(T), null for classes, when the file does not exist.
	/// </summary>
	public static T LoadXml(EXMLKind iKind, string iFileName)
	{
		return TSXmlSaveLoad<T>.LoadXml(Application.persistentDataPath + "/" + iFileName);
	}
}
