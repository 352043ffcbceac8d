// Stand-in for UnityEngine (Unity 4 API): Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour. A scene is a list of root GameObjects (Engine) with a Transform hierarchy below
// them. Lookups that find nothing (GameObject.Find, Transform.FindChild, GetComponent) give a
// blank placeholder: a new object, child or component, since the game uses lookups unchecked.
// Transform keeps local values; its world values add up translation and euler angles only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

public enum SendMessageOptions {
	RequireReceiver,
	DontRequireReceiver,
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class DisallowMultipleComponentAttribute : Attribute {
}

public class Object {
	static int lastID;
	int mID = ++lastID;
	string mName = "";
	internal bool destroyed;

	public string name {
		get { Component c = this as Component; return c != null ? c.gameObject.name : mName; }
		set {
			Component c = this as Component;
			if (c != null) {
				c.gameObject.name = value;
			} else {
				mName = value;
			}
		}
	}

	public int GetInstanceID()
	{
		return mID;
	}

	// A copy of all fields with an ID of its own.
	internal Object CloneRaw()
	{
		Object o = (Object)MemberwiseClone();
		o.mID = ++lastID;
		return o;
	}

	internal static bool IsNull(Object o)
	{
		return ReferenceEquals(o, null) || o.destroyed;
	}

	// A destroyed object compares equal to null.
	public static bool operator ==(Object a, Object b)
	{
		if (IsNull(a) || IsNull(b)) {
			return IsNull(a) && IsNull(b);
		}
		return ReferenceEquals(a, b);
	}

	public static bool operator !=(Object a, Object b)
	{
		return !(a == b);
	}

	public static implicit operator bool(Object o)
	{
		return !IsNull(o);
	}

	public override bool Equals(object other)
	{
		return this == (other as Object);
	}

	public override int GetHashCode()
	{
		return mID;
	}

	public override string ToString()
	{
		return name + " (" + GetType().FullName + ")";
	}

	public static Object Instantiate(Object original)
	{
		if (IsNull(original)) {
			throw new ArgumentException("The Object you want to instantiate is null.");
		}
		Component c = original as Component;
		GameObject g = c != null ? c.gameObject : original as GameObject;
		if (g == null) {
			Object o = original.CloneRaw();
			o.name = original.name + "(Clone)";
			return o;
		}
		Dictionary<Object, Object> map = new Dictionary<Object, Object>();
		GameObject copy = g.CloneTree(map);
		copy.name = g.name + "(Clone)";
		foreach (Object o in map.Values) {
			if (o is Component && !(o is Transform)) {
				Remap((Component)o, map);
			}
		}
		copy.AwakeTree();
		return c != null ? map[c] : copy;
	}

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		Object o = Instantiate(original);
		Transform t = o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : null;
		if (t != null) {
			t.position = position;
			t.localRotation = rotation;
		}
		return o;
	}

	// Fields of a cloned component that point into the original tree point into the copy.
	static void Remap(Component c, Dictionary<Object, Object> map)
	{
		for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				Object v = typeof(Object).IsAssignableFrom(f.FieldType) ? f.GetValue(c) as Object : null;
				Object to;
				if (!ReferenceEquals(v, null) && map.TryGetValue(v, out to)) {
					f.SetValue(c, to);
				}
			}
		}
	}

	// Destroyed at the end of the frame.
	public static void Destroy(Object obj)
	{
		if (!ReferenceEquals(obj, null)) {
			Engine.destroyQueue.Add(obj);
		}
	}

	public static void DestroyObject(Object obj)
	{
		Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		Engine.DestroyNow(obj);
	}

	// There is only one scene, so every object stays anyway.
	public static void DontDestroyOnLoad(Object target)
	{
	}
}

public sealed class GameObject : Object {
	internal List<Component> components = new List<Component>();
	internal bool template;
	bool mActive = true;
	public readonly Transform transform;

	public GameObject() : this("New Game Object")
	{
	}

	public GameObject(string name)
	{
		this.name = name;
		transform = new Transform();
		transform.owner = this;
		components.Add(transform);
		Engine.roots.Add(this);
	}

	public GameObject gameObject {
		get { return this; }
	}

	public bool activeSelf {
		get { return mActive; }
	}

	public bool activeInHierarchy {
		get { return mActive && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy); }
	}

	// Part of the scene, not a template that only Resources holds.
	internal bool inScene {
		get {
			Transform t = transform;
			while (!ReferenceEquals(t.parent, null)) {
				t = t.parent;
			}
			return !t.gameObject.template && !destroyed;
		}
	}

	public void SetActive(bool value)
	{
		mActive = value;
		if (value) {
			AwakeTree();
		}
	}

	public Collider collider {
		get { return GetComponent<Collider>(); }
	}

	public T AddComponent<T>() where T : Component
	{
		return (T)AddComponent(typeof(T));
	}

	internal Component AddComponent(Type type)
	{
		Component c = (Component)Activator.CreateInstance(type, true);
		c.owner = this;
		components.Add(c);
		MonoBehaviour b = c as MonoBehaviour;
		if (b != null && inScene && activeInHierarchy) {
			Engine.Awake(b);
		}
		return c;
	}

	// The first component of type T; a missing one is added as a blank placeholder.
	public T GetComponent<T>() where T : Component
	{
		foreach (Component c in components) {
			if (c is T) {
				return (T)c;
			}
		}
		return typeof(T).IsAbstract ? null : AddComponent<T>();
	}

	public T[] GetComponents<T>() where T : Component
	{
		List<T> list = new List<T>();
		foreach (Component c in components) {
			if (c is T) {
				list.Add((T)c);
			}
		}
		return list.ToArray();
	}

	// Searches this object and its active children; a missing one is added here as a placeholder.
	public T GetComponentInChildren<T>() where T : Component
	{
		T[] all = GetComponentsInChildren<T>();
		return all.Length > 0 ? all[0] : GetComponent<T>();
	}

	public T[] GetComponentsInChildren<T>() where T : Component
	{
		List<T> list = new List<T>();
		Collect(list);
		return list.ToArray();
	}

	void Collect<T>(List<T> list) where T : Component
	{
		if (!activeInHierarchy) {
			return;
		}
		list.AddRange(GetComponents<T>());
		foreach (Transform child in transform.children) {
			child.gameObject.Collect(list);
		}
	}

	public void SendMessage(string methodName)
	{
		SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
	}

	public void SendMessage(string methodName, SendMessageOptions options)
	{
		SendMessage(methodName, null, options);
	}

	public void SendMessage(string methodName, object value)
	{
		SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
	}

	// Calls the method of that name (any access, with one argument or none) on every script here.
	public void SendMessage(string methodName, object value, SendMessageOptions options)
	{
		bool received = false;
		foreach (Component c in components.ToArray()) {
			MethodInfo m = null;
			for (Type t = c.GetType(); m == null && c is MonoBehaviour && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (mi.Name == methodName && mi.GetParameters().Length <= 1) {
						m = mi;
					}
				}
			}
			if (m != null) {
				received = true;
				Engine.Invoke(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
		}
		if (!received && options == SendMessageOptions.RequireReceiver) {
			Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	// Wakes the scripts of the active part of this tree that have not woken yet.
	internal void AwakeTree()
	{
		if (!inScene || !activeInHierarchy) {
			return;
		}
		foreach (Component c in components.ToArray()) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !b.awoken) {
				Engine.Awake(b);
			}
		}
		foreach (Transform child in transform.children.ToArray()) {
			child.gameObject.AwakeTree();
		}
	}

	internal GameObject CloneTree(Dictionary<Object, Object> map)
	{
		GameObject g = new GameObject(name);
		g.mActive = mActive;
		g.transform.localPosition = transform.localPosition;
		g.transform.localEulerAngles = transform.localEulerAngles;
		g.transform.localScale = transform.localScale;
		map[this] = g;
		map[transform] = g.transform;
		foreach (Component c in components) {
			if (c is Transform) {
				continue;
			}
			Component copy = (Component)c.CloneRaw();
			copy.owner = g;
			MonoBehaviour b = copy as MonoBehaviour;
			if (b != null) {
				b.awoken = false;
				b.started = false;
			}
			g.components.Add(copy);
			map[c] = copy;
		}
		foreach (Transform child in transform.children) {
			child.gameObject.CloneTree(map).transform.parent = g.transform;
		}
		return g;
	}

	// An active object by name, or by a path of names from a root ("UIRoot/Camera"). A missing
	// one is made as a blank placeholder.
	public static GameObject Find(string name)
	{
		return Engine.Lookup(name, true);
	}
}

public class Component : Object {
	internal GameObject owner;

	public GameObject gameObject {
		get { return owner; }
	}

	public Transform transform {
		get { return owner.transform; }
	}

	public Animation animation {
		get { return GetComponent<Animation>(); }
	}

	public Renderer renderer {
		get { return GetComponent<Renderer>(); }
	}

	public T GetComponent<T>() where T : Component
	{
		return owner.GetComponent<T>();
	}

	public T GetComponentInChildren<T>() where T : Component
	{
		return owner.GetComponentInChildren<T>();
	}

	public T[] GetComponentsInChildren<T>() where T : Component
	{
		return owner.GetComponentsInChildren<T>();
	}

	public void SendMessage(string methodName, object value, SendMessageOptions options)
	{
		owner.SendMessage(methodName, value, options);
	}

	// Hook for the host's dump: a short text for what this component shows, or null.
	public virtual string Describe()
	{
		return null;
	}
}

public class Transform : Component {
	internal List<Transform> children = new List<Transform>();
	Transform mParent;
	Vector3 mEuler;
	public Vector3 localPosition;
	public Vector3 localScale = Vector3.one;

	internal Transform()
	{
	}

	public Transform parent {
		get { return mParent; }
		set {
			if (ReferenceEquals(mParent, value)) {
				return;
			}
			if (ReferenceEquals(mParent, null)) {
				Engine.roots.Remove(gameObject);
			} else {
				mParent.children.Remove(this);
			}
			mParent = value;
			if (ReferenceEquals(value, null)) {
				if (!gameObject.template) {
					Engine.roots.Add(gameObject);
				}
			} else {
				value.children.Add(this);
			}
		}
	}

	public int childCount {
		get { return children.Count; }
	}

	public Transform GetChild(int index)
	{
		return children[index];
	}

	// A child by name or "a/b" path, active or not. Missing children are made as blank placeholders.
	public Transform FindChild(string name)
	{
		Transform t = this;
		foreach (string part in name.Split('/')) {
			Transform next = t.children.Find(c => c.gameObject.name == part);
			if (next == null) {
				next = new GameObject(part).transform;
				next.parent = t;
			}
			t = next;
		}
		return t;
	}

	public Transform Find(string name)
	{
		return FindChild(name);
	}

	public Vector3 position {
		get { return ReferenceEquals(mParent, null) ? localPosition : mParent.position + localPosition; }
		set { localPosition = ReferenceEquals(mParent, null) ? value : value - mParent.position; }
	}

	public Vector3 localEulerAngles {
		get { return mEuler; }
		set { mEuler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
	}

	public Vector3 eulerAngles {
		get {
			Vector3 e = ReferenceEquals(mParent, null) ? mEuler : mParent.eulerAngles + mEuler;
			return new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
		}
		set { localEulerAngles = ReferenceEquals(mParent, null) ? value : value - mParent.eulerAngles; }
	}

	public Quaternion localRotation {
		get { return Quaternion.Euler(mEuler.x, mEuler.y, mEuler.z); }
		set { localEulerAngles = value.eulerAngles; }
	}

	static float Wrap(float a)
	{
		a %= 360f;
		return a < 0f ? a + 360f : a;
	}

	public void Rotate(Vector3 eulerAngles)
	{
		localEulerAngles = mEuler + eulerAngles;
	}

	public void Rotate(float xAngle, float yAngle, float zAngle)
	{
		Rotate(new Vector3(xAngle, yAngle, zAngle));
	}

	public void Translate(Vector3 translation)
	{
		localPosition = localPosition + translation;
	}

	// Turns to face the point: yaw and pitch only.
	public void LookAt(Vector3 worldPosition)
	{
		Vector3 d = worldPosition - position;
		float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z);
		localEulerAngles = new Vector3(-Mathf.Atan2(d.y, flat) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, mEuler.z);
	}
}

public class Behaviour : Component {
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
	internal bool awoken;
	internal bool started;

	public Coroutine StartCoroutine(IEnumerator routine)
	{
		return Engine.StartCoroutine(this, routine);
	}
}

}
