using UnityEngine;

public static class XmlSaveLoadSet{

	/// <summary>
	/// Empty until set elsewhere; nothing here fills it.
	/// </summary>
	public static string mPath = string.Empty;
}
