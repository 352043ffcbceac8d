using UnityEngine;

/// <summary>
/// Loads assets by their path under Resources, for example "UI/MainMenuUI".
/// </summary>
public static class GBuild
{
	/// <summary>
	/// A new instance on every call, so two calls with one path give two objects.
	/// </summary>
	public static GameObject BuildPrefab(string iPath)
	{
		return Object.Instantiate(Resources.Load(iPath)) as GameObject;
	}

	/// <summary>
	/// The prefab itself, not an instance; callers only read its components.
	/// </summary>
	public static GameObject LoadPrefab(string iPath)
	{
		return Resources.Load(iPath) as GameObject;
	}

	public static Object Load(string iPath)
	{
		return Resources.Load(iPath);
	}
}
