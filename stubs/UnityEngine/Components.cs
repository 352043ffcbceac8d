// Stand-in for UnityEngine (Unity 4 API): cameras, renderers, colliders, lights, animation, audio,
// particles, text meshes, GUI, vibration, the on-screen keyboard and the Android Java bridge.
// All plain state: nothing is drawn, played, simulated or called on a device.
using System;

namespace UnityEngine {

public class Camera : Behaviour {
	public float depth;
	public Rect rect = new Rect(0f, 0f, 1f, 1f);
	public RenderTexture targetTexture;

	public void Render()
	{
	}

	public Ray ScreenPointToRay(Vector3 position)
	{
		return new Ray(position, Vector3.forward);
	}

	public Vector3 WorldToScreenPoint(Vector3 position)
	{
		return position;
	}
}

public class Renderer : Component {
	Material[] mMaterials;

	// One blank material unless set.
	public Material[] materials {
		get { return mMaterials ?? (mMaterials = new[] { new Material(null) }); }
		set { mMaterials = value; }
	}
}

public class MeshRenderer : Renderer {
}

public class Collider : Component {
	public bool enabled = true;
	public bool isTrigger;
}

public class BoxCollider : Collider {
	public Vector3 center;
	public Vector3 size = Vector3.one;
}

public class SphereCollider : Collider {
	public Vector3 center;
	public float radius = 0.5f;
}

public class MeshCollider : Collider {
}

public class Collision {
}

public enum LightType {
	Spot,
	Directional,
	Point,
}

public class Light : Behaviour {
	public LightType type = LightType.Point;
	public float intensity = 1f;
	public float range = 10f;
	public float spotAngle = 30f;
}

public class Animation : Behaviour {
	public bool isPlaying { get; private set; }

	public bool Play(string animation)
	{
		isPlaying = true;
		return true;
	}

	public void Stop()
	{
		isPlaying = false;
	}

	public void SyncLayer(int layer)
	{
	}
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public bool loop;
	public bool mute;
	public float volume = 1f;

	// Nothing is heard; a clip counts as playing until stopped.
	public bool isPlaying { get; private set; }

	public void Play()
	{
		isPlaying = clip != null;
	}

	public void Stop()
	{
		isPlaying = false;
	}
}

public class ParticleSystem : Component {
	public void Play()
	{
	}
}

public class TextMesh : Component {
	public string text = "";
}

public class GUIStyle {
}

public static class GUI {
	public static void Label(Rect position, string text, GUIStyle style)
	{
	}
}

public static class Handheld {
	public static void Vibrate()
	{
	}
}

public enum TouchScreenKeyboardType {
	Default,
}

// Nobody types, so it never gets done.
public class TouchScreenKeyboard {
	public string text;
	public bool done;

	public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
	{
		TouchScreenKeyboard k = new TouchScreenKeyboard();
		k.text = text;
		return k;
	}
}

// There is no Java side: calls do nothing and return default values.
public class AndroidJavaObject : IDisposable {
	public void CallStatic(string methodName, params object[] args)
	{
	}

	public T CallStatic<T>(string methodName, params object[] args)
	{
		return default(T);
	}

	public T GetStatic<T>(string fieldName)
	{
		return default(T);
	}

	public IntPtr GetRawObject()
	{
		return IntPtr.Zero;
	}

	public void Dispose()
	{
	}
}

public class AndroidJavaClass : AndroidJavaObject {
	public readonly string className;

	public AndroidJavaClass(string className)
	{
		this.className = className;
	}
}

public static class AndroidJNIHelper {
	public static T ConvertFromJNIArray<T>(IntPtr array)
	{
		return default(T);
	}
}

}
