// Stand-in for UnityEngine (Unity 4 API): vectors, colours, rectangles, Mathf, Random, rays and
// Physics. A Quaternion here only carries its euler angles. Physics has no colliders to hit:
// raycasts find nothing.
using System;

namespace UnityEngine {

public struct Vector2 {
	public float x;
	public float y;

	public Vector2(float x, float y)
	{
		this.x = x;
		this.y = y;
	}

	public static Vector2 one {
		get { return new Vector2(1f, 1f); }
	}

	public static implicit operator Vector3(Vector2 v)
	{
		return new Vector3(v.x, v.y, 0f);
	}

	public override string ToString()
	{
		return string.Format("({0:F1}, {1:F1})", x, y);
	}
}

public struct Vector3 {
	public float x;
	public float y;
	public float z;

	public Vector3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Vector3(float x, float y) : this(x, y, 0f)
	{
	}

	public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
	public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
	public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
	public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
	public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
	public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
	public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

	public float sqrMagnitude {
		get { return x * x + y * y + z * z; }
	}

	public float magnitude {
		get { return Mathf.Sqrt(sqrMagnitude); }
	}

	public Vector3 normalized {
		get { float m = magnitude; return m > 1e-5f ? this / m : zero; }
	}

	public void Normalize()
	{
		this = normalized;
	}

	public static float Dot(Vector3 a, Vector3 b)
	{
		return a.x * b.x + a.y * b.y + a.z * b.z;
	}

	public static float Distance(Vector3 a, Vector3 b)
	{
		return (a - b).magnitude;
	}

	public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
	{
		t = Mathf.Clamp01(t);
		return from + (to - from) * t;
	}

	public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
	{
		Vector3 d = target - current;
		float m = d.magnitude;
		return m <= maxDistanceDelta || m == 0f ? target : current + d / m * maxDistanceDelta;
	}

	public static Vector3 Reflect(Vector3 inDirection, Vector3 inNormal)
	{
		return inDirection - inNormal * (2f * Dot(inNormal, inDirection));
	}

	public static Vector3 operator +(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public static Vector3 operator -(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public static Vector3 operator *(Vector3 a, float d)
	{
		return new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public static Vector3 operator /(Vector3 a, float d)
	{
		return new Vector3(a.x / d, a.y / d, a.z / d);
	}

	public override string ToString()
	{
		return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}
}

public struct Quaternion {
	Vector3 euler;

	public static Quaternion identity {
		get { return new Quaternion(); }
	}

	public static Quaternion Euler(float x, float y, float z)
	{
		Quaternion q = new Quaternion();
		q.euler = new Vector3(x, y, z);
		return q;
	}

	public Vector3 eulerAngles {
		get { return euler; }
	}
}

public struct Color {
	public float r;
	public float g;
	public float b;
	public float a;

	public Color(float r, float g, float b, float a)
	{
		this.r = r;
		this.g = g;
		this.b = b;
		this.a = a;
	}

	public Color(float r, float g, float b) : this(r, g, b, 1f)
	{
	}

	public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
	public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
}

public struct Rect {
	public float x;
	public float y;
	public float width;
	public float height;

	public Rect(float left, float top, float width, float height)
	{
		x = left;
		y = top;
		this.width = width;
		this.height = height;
	}
}

public static class Mathf {
	public const float Infinity = float.PositiveInfinity;
	public const float Rad2Deg = (float)(180.0 / Math.PI);

	public static float Abs(float f) { return Math.Abs(f); }
	public static float Ceil(float f) { return (float)Math.Ceiling(f); }
	public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
	public static float Round(float f) { return (float)Math.Round(f); }
	public static float Sin(float f) { return (float)Math.Sin(f); }
	public static float Cos(float f) { return (float)Math.Cos(f); }
	public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
	public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	public static float Clamp01(float f) { return f < 0f ? 0f : f > 1f ? 1f : f; }
}

public static class Random {
	static System.Random random = new System.Random();

	// min to max, both included.
	public static float Range(float min, float max)
	{
		return min + (float)random.NextDouble() * (max - min);
	}

	// min included, max excluded.
	public static int Range(int min, int max)
	{
		return max <= min ? min : random.Next(min, max);
	}
}

public struct Ray {
	public Vector3 origin;
	public Vector3 direction;

	public Ray(Vector3 origin, Vector3 direction)
	{
		this.origin = origin;
		this.direction = direction.normalized;
	}
}

public struct RaycastHit {
	public Collider collider;

	public Transform transform {
		get { return collider == null ? null : collider.transform; }
	}
}

public static class Physics {
	public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
	{
		hitInfo = new RaycastHit();
		return false;
	}

	public static RaycastHit[] RaycastAll(Ray ray, float distance)
	{
		return new RaycastHit[0];
	}
}

}
