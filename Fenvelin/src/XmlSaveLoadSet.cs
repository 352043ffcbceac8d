using UnityEngine;

// Left out of the build: the library's Fenvelin.Network.XmlSaveLoadSet is the one TSXmlSaveLoad reads.
#if GAME_XMLSAVELOADSET
public static class XmlSaveLoadSet{

	/// <summary>
	/// Empty until set elsewhere; nothing here fills it.
	/// </summary>
	public static string mPath = string.Empty;
}
#endif
