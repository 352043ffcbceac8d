// Stand-in for UnityEngine (Unity 4 API): the frame loop and coroutines, Time, Input, Screen,
// Application, Debug and Resources. Engine is the host's side: the start program runs frames
// with Engine.Tick, feeds keys with PressKey and reads the scene for its dump and clicks.
// Settings: FENVELIN_DATA is Application.persistentDataPath (default <temp>/fenvelin-data);
// FENVELIN_RESOURCES is the Resources folder (default Fenvelin/Resources found upward from
// the current folder). Resources.Load gives a TextAsset for <path>.txt/.xml/.bytes there, and
// for anything else a blank template GameObject named after the last part of the path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
	internal static List<GameObject> roots = new List<GameObject>();
	internal static List<Object> destroyQueue = new List<Object>();
	static List<Coroutine> coroutines = new List<Coroutine>();
	static Dictionary<Type, MethodInfo[]> callbacks = new Dictionary<Type, MethodInfo[]>();
	static readonly string[] callbackNames = { "Awake", "Start", "FixedUpdate", "Update", "LateUpdate", "OnGUI", "OnDestroy" };
	static int frame;

	// Set by Application.Quit: the host should stop.
	public static bool QuitRequested { get; internal set; }

	// Runs one frame: Start for new scripts, FixedUpdate, Update, coroutines, LateUpdate, OnGUI,
	// coroutines waiting for the end of the frame, then the objects destroyed in this frame.
	public static void Tick(float deltaTime)
	{
		frame++;
		Input.NextFrame();
		Time.deltaTime = deltaTime;
		Time.time += deltaTime;
		foreach (MonoBehaviour b in Scripts()) {
			if (!b.awoken) {
				Awake(b);
			}
			if (!b.started && Runs(b)) {
				b.started = true;
				Call(b, 1);
			}
		}
		for (int i = 2; i <= 5; i++) {
			foreach (MonoBehaviour b in Scripts()) {
				if (b.started && Runs(b)) {
					Call(b, i);
				}
			}
			if (i == 3) {
				foreach (Coroutine c in coroutines.ToArray()) {
					if (c.lastFrame != frame && Ready(c)) {
						Step(c);
					}
				}
			}
		}
		foreach (Coroutine c in coroutines.ToArray()) {
			if (c.wait is WaitForEndOfFrame) {
				Step(c);
			}
		}
		coroutines.RemoveAll(c => c.done);
		foreach (Object o in destroyQueue.ToArray()) {
			DestroyNow(o);
		}
		destroyQueue.Clear();
	}

	// Empties the scene and starts time again.
	public static void Reset()
	{
		roots.Clear();
		destroyQueue.Clear();
		coroutines.Clear();
		Resources.cache.Clear();
		Time.time = 0f;
		Time.deltaTime = 0f;
		QuitRequested = false;
		Input.NextFrame();
		Input.NextFrame();
	}

	public static GameObject[] Roots()
	{
		return roots.ToArray();
	}

	// Every active object of the scene, parents before their children.
	public static List<GameObject> ActiveObjects()
	{
		List<GameObject> list = new List<GameObject>();
		foreach (GameObject g in roots) {
			AddActive(g, list);
		}
		return list;
	}

	static void AddActive(GameObject g, List<GameObject> list)
	{
		if (g.activeSelf) {
			list.Add(g);
			foreach (Transform t in g.transform.children) {
				AddActive(t.gameObject, list);
			}
		}
	}

	// "Root/Child/Name".
	public static string PathOf(GameObject g)
	{
		Transform p = g.transform.parent;
		return ReferenceEquals(p, null) ? g.name : PathOf(p.gameObject) + "/" + g.name;
	}

	// An active object by "/" path (or by name alone), or null.
	public static GameObject Find(string path)
	{
		return Lookup(path, false);
	}

	// The key counts as pressed during the next frame.
	public static void PressKey(KeyCode key)
	{
		Input.pending.Add(key);
	}

	internal static GameObject Lookup(string path, bool create)
	{
		path = path.TrimStart('/');
		string[] parts = path.Split('/');
		if (parts.Length == 1) {
			GameObject found = ActiveObjects().Find(g => g.name == path);
			return found != null || !create ? found : new GameObject(path);
		}
		GameObject at = null;
		foreach (string part in parts) {
			List<GameObject> among = new List<GameObject>();
			if (at == null) {
				among.AddRange(roots);
			} else {
				foreach (Transform t in at.transform.children) {
					among.Add(t.gameObject);
				}
			}
			GameObject next = among.Find(g => g.activeSelf && g.name == part);
			if (next == null) {
				if (!create) {
					return null;
				}
				next = new GameObject(part);
				if (at != null) {
					next.transform.parent = at.transform;
				}
			}
			at = next;
		}
		return at;
	}

	static List<MonoBehaviour> Scripts()
	{
		List<MonoBehaviour> list = new List<MonoBehaviour>();
		foreach (GameObject g in ActiveObjects()) {
			foreach (Component c in g.components) {
				if (c is MonoBehaviour) {
					list.Add((MonoBehaviour)c);
				}
			}
		}
		return list;
	}

	static bool Runs(MonoBehaviour b)
	{
		return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
	}

	internal static void Awake(MonoBehaviour b)
	{
		b.awoken = true;
		Call(b, 0);
	}

	static void Call(MonoBehaviour b, int callback)
	{
		MethodInfo[] found;
		Type type = b.GetType();
		if (!callbacks.TryGetValue(type, out found)) {
			found = new MethodInfo[callbackNames.Length];
			for (int i = 0; i < found.Length; i++) {
				for (Type t = type; found[i] == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					found[i] = t.GetMethod(callbackNames[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
			}
			callbacks[type] = found;
		}
		if (found[callback] != null) {
			IEnumerator routine = Invoke(b, found[callback], null) as IEnumerator;
			if (routine != null) {
				b.StartCoroutine(routine);
			}
		}
	}

	// Calls a script method; an exception is logged and ends only this call.
	internal static object Invoke(object target, MethodInfo m, object[] args)
	{
		try {
			return m.Invoke(target, args);
		} catch (TargetInvocationException e) {
			LogException(e.InnerException);
		} catch (ArgumentException e) {
			LogException(e);
		}
		return null;
	}

	static void LogException(Exception e)
	{
		if (e is TargetInvocationException && e.InnerException != null) {
			e = e.InnerException;
		}
		string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
		Debug.LogError(e.GetType().Name + ": " + e.Message + " " + at);
	}

	internal static void DestroyNow(Object o)
	{
		if (Object.IsNull(o)) {
			return;
		}
		GameObject g = o as GameObject;
		Component c = o as Component;
		if (g != null) {
			foreach (Transform t in g.transform.children.ToArray()) {
				DestroyNow(t.gameObject);
			}
			g.transform.parent = null;
			Engine.roots.Remove(g);
			foreach (Component gc in g.components.ToArray()) {
				DestroyNow(gc);
			}
			g.transform.destroyed = true;
		} else if (c is Transform) {
			return;
		} else if (c != null) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken) {
				Call(b, 6);
			}
			c.gameObject.components.Remove(c);
		}
		o.destroyed = true;
	}

	internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
	{
		Coroutine c = new Coroutine();
		c.owner = owner;
		c.routine = routine;
		if (!owner.gameObject.activeInHierarchy) {
			Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
			c.done = true;
			return c;
		}
		coroutines.Add(c);
		Step(c);
		return c;
	}

	static bool Ready(Coroutine c)
	{
		if (c.done || c.wait is WaitForEndOfFrame) {
			return false;
		}
		if (c.wait is Coroutine) {
			return ((Coroutine)c.wait).done;
		}
		if (c.wait is WaitForSeconds) {
			return Time.time >= c.resumeAt;
		}
		return !(c.wait is WWW) || ((WWW)c.wait).isDone;
	}

	// Runs the coroutine to its next yield. A yielded IEnumerator runs as a nested coroutine; a
	// coroutine waiting for another goes on as soon as that one ends.
	static void Step(Coroutine c)
	{
		if (c.done) {
			return;
		}
		c.lastFrame = frame;
		bool more = false;
		if (c.owner != null && c.owner.gameObject.activeInHierarchy) {
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				LogException(e);
			}
		}
		if (!more) {
			c.done = true;
			Coroutine waiter = c.waiter;
			c.waiter = null;
			if (waiter != null) {
				Step(waiter);
			}
			return;
		}
		object y = c.routine.Current;
		if (y is IEnumerator) {
			y = StartCoroutine(c.owner, (IEnumerator)y);
		}
		c.wait = y;
		if (y is WaitForSeconds) {
			c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
		}
		if (y is Coroutine && !((Coroutine)y).done) {
			((Coroutine)y).waiter = c;
		}
	}
}

public class YieldInstruction {
}

public sealed class Coroutine : YieldInstruction {
	internal MonoBehaviour owner;
	internal IEnumerator routine;
	internal object wait;
	internal float resumeAt;
	internal int lastFrame;
	internal bool done;
	internal Coroutine waiter;

	internal Coroutine()
	{
	}
}

public sealed class WaitForSeconds : YieldInstruction {
	internal float seconds;

	public WaitForSeconds(float seconds)
	{
		this.seconds = seconds;
	}
}

public sealed class WaitForEndOfFrame : YieldInstruction {
}

// Already done: yielding it waits one frame.
public class AsyncOperation : YieldInstruction {
	public bool isDone {
		get { return true; }
	}
}

public static class Time {
	public static float deltaTime { get; internal set; }
	public static float time { get; internal set; }

	public static float fixedTime {
		get { return time; }
	}

	// One scene, loaded at the start.
	public static float timeSinceLevelLoad {
		get { return time; }
	}
}

public enum KeyCode {
	None = 0,
	Escape = 27,
	Home = 278,
}

public enum TouchPhase {
	Began,
	Moved,
	Stationary,
	Ended,
	Canceled,
}

public struct Touch {
	public TouchPhase phase;
	public Vector2 position;
}

// No touches, buttons, mouse or tilt; keys come from Engine.PressKey.
public static class Input {
	internal static List<KeyCode> pending = new List<KeyCode>();
	static List<KeyCode> down = new List<KeyCode>();
	public static Vector3 mousePosition;
	public static Vector3 acceleration;
	public static Touch[] touches = new Touch[0];

	internal static void NextFrame()
	{
		down = pending;
		pending = new List<KeyCode>();
	}

	public static bool GetKeyDown(KeyCode key)
	{
		return down.Contains(key);
	}

	public static bool GetButtonDown(string buttonName)
	{
		return false;
	}

	public static int touchCount {
		get { return touches.Length; }
	}

	public static Touch GetTouch(int index)
	{
		return touches[index];
	}
}

public static class SleepTimeout {
	public const int NeverSleep = -1;
	public const int SystemSetting = -2;
}

public static class Screen {
	public static int width = 1280;
	public static int height = 720;
	public static int sleepTimeout = SleepTimeout.SystemSetting;
}

public enum NetworkReachability {
	NotReachable,
	ReachableViaCarrierDataNetwork,
	ReachableViaLocalAreaNetwork,
}

public enum SystemLanguage {
	Chinese,
	English,
}

public static class Application {
	static string dataPath;
	public static int targetFrameRate = -1;

	public static string persistentDataPath {
		get {
			if (dataPath == null) {
				string path = Environment.GetEnvironmentVariable("FENVELIN_DATA");
				dataPath = Path.GetFullPath(string.IsNullOrEmpty(path) ? Path.Combine(Path.GetTempPath(), "fenvelin-data") : path);
				Directory.CreateDirectory(dataPath);
			}
			return dataPath;
		}
	}

	public static NetworkReachability internetReachability {
		get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
	}

	public static SystemLanguage systemLanguage {
		get { return SystemLanguage.English; }
	}

	public static void OpenURL(string url)
	{
		Debug.Log("OpenURL " + url);
	}

	public static void Quit()
	{
		Engine.QuitRequested = true;
	}
}

// One line on stdout per message.
public static class Debug {
	public static void Log(object message)
	{
		Write("", message);
	}

	public static void LogWarning(object message)
	{
		Write("Warning: ", message);
	}

	public static void LogError(object message)
	{
		Write("Error: ", message);
	}

	static void Write(string kind, object message)
	{
		Console.WriteLine(kind + (message == null ? "Null" : message.ToString().Replace("\r", "").Replace('\n', ' ')));
	}
}

public static class Resources {
	internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
	static string root;

	static string Root()
	{
		if (root == null) {
			root = Environment.GetEnvironmentVariable("FENVELIN_RESOURCES");
			for (string dir = Environment.CurrentDirectory; string.IsNullOrEmpty(root) && dir != null; dir = Path.GetDirectoryName(dir)) {
				if (Directory.Exists(Path.Combine(dir, "Fenvelin/Resources"))) {
					root = Path.Combine(dir, "Fenvelin/Resources");
				}
			}
			root = root ?? "";
		}
		return root;
	}

	public static Object Load(string path)
	{
		Object found;
		if (cache.TryGetValue(path, out found)) {
			return found;
		}
		string name = Path.GetFileName(path);
		foreach (string ext in new[] { ".txt", ".xml", ".bytes" }) {
			string file = Path.Combine(Root(), path + ext);
			if (Root() != "" && File.Exists(file)) {
				found = new TextAsset(name, File.ReadAllBytes(file));
				break;
			}
		}
		if (found == null) {
			GameObject g = new GameObject(name);
			Engine.roots.Remove(g);
			g.template = true;
			found = g;
		}
		cache[path] = found;
		return found;
	}

	public static AsyncOperation UnloadUnusedAssets()
	{
		return new AsyncOperation();
	}
}

}
