using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using Fenvelin.Network;

/// <summary>
/// Helpers on GameObject, Component and bundle asset arrays, callable as Extension.M(x, ...) or
/// x.M(...). Child paths use "/" between names, for example "TopPanel/Btn_Back".
/// </summary>
public static class Extension
{
	#region Child
	public static GameObject GetChildGameObject(this GameObject iObj, string iPath)
	{
		return iObj.transform.FindChild(iPath).gameObject;
	}

	public static GameObject GetChildGameObject(this Component iComponent, string iPath)
	{
		return iComponent.gameObject.GetChildGameObject(iPath);
	}

	/// <summary>
	/// Puts iChild under iParent. Its local values are whatever the reparenting leaves, so callers
	/// set the position, scale and rotation they need afterwards.
	/// </summary>
	public static void AddChild(this GameObject iParent, GameObject iChild)
	{
		iChild.transform.parent = iParent.transform;
	}

	public static void SetChildSrpiteAtlas(this GameObject iObj, string iPath, UIAtlas iAtlas)
	{
		iObj.GetChildGameObject(iPath).GetComponent<UISprite>().atlas = iAtlas;
	}
	#endregion

	#region Transform
	public static void SetLocalPostion(this GameObject iObj, Vector3 iPos)
	{
		iObj.transform.localPosition = iPos;
	}

	public static void SetPostion(this GameObject iObj, Vector3 iPos)
	{
		iObj.transform.position = iPos;
	}

	public static void SetLocalScale(this GameObject iObj, Vector3 iScale)
	{
		iObj.transform.localScale = iScale;
	}

	public static void SetLocalEulerAngles(this GameObject iObj, Vector3 iAngles)
	{
		iObj.transform.localEulerAngles = iAngles;
	}

	public static void SetEulerAngles(this GameObject iObj, Vector3 iAngles)
	{
		iObj.transform.eulerAngles = iAngles;
	}
	#endregion

	#region Bundle
	/// <summary>
	/// The first asset called iName, or null when the bundle has none.
	/// </summary>
	public static UnityEngine.Object Load(this UnityEngine.Object[] iBundle, string iName)
	{
		return iBundle.Load(iName, typeof(UnityEngine.Object));
	}

	/// <summary>
	/// The first asset called iName that is an iType, or null when the bundle has none.
	/// </summary>
	public static UnityEngine.Object Load(this UnityEngine.Object[] iBundle, string iName, Type iType)
	{
		foreach (UnityEngine.Object aAsset in iBundle)
		{
			if (aAsset != null && aAsset.name == iName && iType.IsInstanceOfType(aAsset))
				return aAsset;
		}
		Debug.Log("Extension.Load: no " + iType.Name + " " + iName);
		return null;
	}

	/// <summary>
	/// Reads the bundle's XML text asset iName into a T, or default(T) when the bundle has none.
	/// </summary>
	public static T XmlToData<T>(this UnityEngine.Object[] iBundle, string iName)
	{
		TextAsset aText = iBundle.Load(iName, typeof(TextAsset)) as TextAsset;
		if (aText == null)
			return default(T);
		return TSXmlSaveLoad<T>.LoadStringXml(aText.text);
	}

	public static T XmlToData<T>(this UnityEngine.Object[] iBundle, string iName, Type[] iExtraTypes)
	{
		TextAsset aText = iBundle.Load(iName, typeof(TextAsset)) as TextAsset;
		if (aText == null)
			return default(T);
		XmlSerializer aXml = new XmlSerializer(typeof(T), iExtraTypes);
		return (T)aXml.Deserialize(new StringReader(aText.text));
	}
	#endregion
}
