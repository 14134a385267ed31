// Stand-in for the Unity engine (not its code): objects, frames, math, physics, sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using N3 = System.Numerics.Vector3;
using Q = System.Numerics.Quaternion;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class SerializeField : Attribute { }

public class Object
{
	internal bool dead;
	public virtual string name { get; set; }
	// A destroyed object counts as null
	public static implicit operator bool(Object o) => !(o is null) && !o.dead;
	public static bool operator ==(Object a, Object b) => a ? (bool)b && ReferenceEquals(a, b) : !b;
	public static bool operator !=(Object a, Object b) => !(a == b);

	// Clones the whole object at the root; returns the clone's counterpart of original
	public static T Instantiate<T>(T original) where T : Object
	{
		var g = (original as Component)?.gameObject ?? original as GameObject;
		Engine.building++;
		var c = Clone(g, null);
		c.name += "(Clone)";
		Engine.building--;
		Engine.Awaken();
		return (T)(original is Component k ? c.comps[g.comps.IndexOf(k)] : (Object)c);
	}

	static GameObject Clone(GameObject g, Transform parent)
	{
		var c = new GameObject(g.name) { tag = g.tag, layer = g.layer, self = g.self };
		Transform s = g.transform, t = c.transform;
		t.SetParent(parent, false);
		(t.localPosition, t.localRotation, t.localScale) = (s.localPosition, s.localRotation, s.localScale);
		foreach (var k in g.comps.Skip(1)) {
			var n = (Component)k.MemberwiseClone();
			n.gameObject = c;
			if (n is MonoBehaviour b) b.awoken = b.started = false;
			c.comps.Add(n);
		}
		foreach (var child in s.children) Clone(child.gameObject, t);
		return c;
	}

	/// <summary>
	/// Casts to GameObject, so passing a component throws InvalidCastException here, whereas Unity
	/// removes only that component.
	/// </summary>
	public static void Destroy(Object o, float t = 0) => Engine.doomed.Add(((GameObject)o, Engine.now + t));
	public static void DestroyImmediate(Object o) => Engine.Kill((GameObject)o);
	public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
	public static T[] FindObjectsOfType<T>() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
}

public class GameObject : Object
{
	internal List<Component> comps = new();
	internal bool self = true, kept;
	public Transform transform;
	public string tag = "Untagged";
	public int layer;

	public GameObject(string name)
	{
		this.name = name;
		comps.Add(transform = new Transform { gameObject = this });
		Engine.objects.Add(this);
	}

	public bool activeInHierarchy => self && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

	public void SetActive(bool state)
	{
		self = state;
		Engine.Awaken();
	}

	public T AddComponent<T>() where T : Component, new()
	{
		var c = new T { gameObject = this };
		// Fills null events, as the engine's loader does
		foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
			if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null) f.SetValue(c, Activator.CreateInstance(f.FieldType));
		comps.Add(c);
		Engine.Awaken();
		return c;
	}

	public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

	// The child and parent searches skip inactive objects
	public T[] GetComponentsInChildren<T>() => activeInHierarchy
		? comps.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray() : new T[0];

	public T GetComponentInParent<T>()
	{
		for (var t = transform; t != null; t = t.parent)
			if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T c) return c;
		return default;
	}

	public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
}

public class Component : Object
{
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	public T GetComponent<T>() => gameObject.GetComponent<T>();
	public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
	public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
	public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

	// The world box around the unit cube of the transform
	internal Bounds box {
		get {
			Vector3 s = transform.lossyScale * 0.5f, size = default;
			foreach (var a in new[] { new Vector3(s.x, 0, 0), new Vector3(0, s.y, 0), new Vector3(0, 0, s.z) })
				size += 2 * (Vector3)N3.Abs(transform.rotation * a);
			return new Bounds(transform.position, size);
		}
	}
}

public class Behaviour : Component
{
	public virtual bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
	internal bool awoken, started;

	/// <summary>
	/// Returns nothing here, whereas Unity's StartCoroutine returns the Coroutine it starts.
	/// </summary>
	public void StartCoroutine(IEnumerator routine)
	{
		var c = new Coroutine { routine = routine, owner = this };
		if (c.Step()) Engine.routines.Add(c);
	}
}

public class Coroutine
{
	internal IEnumerator routine;
	internal MonoBehaviour owner;
	internal double wake;

	internal bool Step()
	{
		if (!routine.MoveNext()) return false;
		wake = Engine.now + (routine.Current is WaitForSeconds w ? w.seconds : 0.001) - 1e-6;
		return true;
	}
}

public class WaitForSeconds
{
	internal float seconds;
	public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// A frame: a pending scene load, Start, Update, coroutines, physics, destroys
public static class Engine
{
	/// <summary>
	/// Every frame is exactly this long, and Time.deltaTime always returns it, unlike Unity, where
	/// frame time varies.
	/// </summary>
	public const float dt = 1 / 60f;
	internal static List<GameObject> objects = new();
	internal static List<Coroutine> routines = new();
	internal static List<(GameObject o, double t)> doomed = new();
	internal static int building, frame;
	internal static int? pending;
	public static bool quit;
	internal static double now => frame / 60.0;

	public static void Run(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++) Frame();
	}

	public static void Frame()
	{
		frame++;
		if (pending is int scene) {
			pending = null;
			SceneManager.Load(scene);
		}
		var live = Behaviours();
		foreach (var b in live.Where(b => Alive(b) && !b.started)) {
			b.started = true;
			Send(b, "Start");
		}
		foreach (var b in live.Where(b => Alive(b) && b.started)) Send(b, "Update");
		foreach (var c in routines.ToList())
			if (!c.owner.gameObject.activeInHierarchy || now >= c.wake && !c.Step()) routines.Remove(c);
		Physics.Step();
		foreach (var d in doomed.Where(d => d.t <= now + 1e-6).ToList()) {
			doomed.Remove(d);
			Kill(d.o);
		}
	}

	static bool Alive(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;
	internal static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();

	internal static void Send(MonoBehaviour b, string message, params object[] args)
	{
		var m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m != null && !b.dead) m.Invoke(b, args);
	}

	internal static void Awaken()
	{
		foreach (var b in Behaviours().Where(b => building == 0 && !b.awoken && b.gameObject.activeInHierarchy)) {
			b.awoken = true;
			Send(b, "Awake");
		}
	}

	internal static void Kill(GameObject g)
	{
		if (g.dead) return;
		g.transform.children.ToList().ForEach(c => Kill(c.gameObject));
		g.dead = true;
		g.comps.ForEach(c => c.dead = true);
		objects.Remove(g);
	}

	public static GameObject[] Find(string name) => objects.Where(g => g.activeInHierarchy && g.name == name).ToArray();

	public static void Click(string name)
	{
		var target = Find(name).FirstOrDefault();
		if (target == null) Debug.Log("no active object " + name);
		else target.comps.OfType<IPointerClickHandler>().ToList().ForEach(h => h.OnPointerClick(new PointerEventData()));
		Frame();
	}

	// For tests
	public static void Reset()
	{
		objects.ToList().ForEach(Kill);
		routines.Clear();
		doomed.Clear();
		Input.axes.Clear();
		pending = null;
		quit = false;
	}
}

public class Transform : Component
{
	public Vector3 localPosition, localScale = Vector3.one;
	public Quaternion localRotation = Quaternion.identity;
	public Transform parent { get; private set; }
	internal List<Transform> children = new();

	public Vector3 position {
		get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
		set => localPosition = parent == null ? value : (N3)(Quaternion.Inverse(parent.rotation) * (value - parent.position)) / parent.lossyScale;
	}

	public Quaternion rotation {
		get => parent == null ? localRotation : parent.rotation * localRotation;
		set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
	}

	public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
	public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
	public Vector3 forward => rotation * Vector3.forward;
	public Vector3 up => rotation * Vector3.up;

	public void SetParent(Transform p, bool worldPositionStays = true)
	{
		var (pos, rot) = (position, rotation);
		parent?.children.Remove(this);
		parent = p;
		p?.children.Add(this);
		if (worldPositionStays) (position, rotation) = (pos, rot);
	}

	// Both in the object's own space
	public void Translate(Vector3 v) => position += rotation * v;
	public void Rotate(Vector3 axis, float angle) => rotation *= Quaternion.AngleAxis(angle, axis);
	/// <summary>
	/// Matches direct children by exact name only; Unity's Find also follows a slash-separated path
	/// to deeper children.
	/// </summary>
	public Transform Find(string childName) => children.Find(c => c.name == childName);
	public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
}

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
	public static Vector3 zero => new();
	public static Vector3 one => new(1, 1, 1);
	public static Vector3 forward => new(0, 0, 1);
	public static Vector3 back => new(0, 0, -1);
	public static Vector3 up => new(0, 1, 0);
	public static Vector3 down => new(0, -1, 0);
	public float sqrMagnitude => ((N3)this).LengthSquared();
	public float magnitude => ((N3)this).Length();
	public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
	public static Vector3 operator +(Vector3 a, Vector3 b) => (N3)a + (N3)b;
	public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
	public static Vector3 operator *(Vector3 a, float k) => (N3)a * k;
	public static Vector3 operator *(float k, Vector3 a) => a * k;
	// Approximate, as the engine's
	public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
	public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	public static Vector3 Scale(Vector3 a, Vector3 b) => (N3)a * (N3)b;
	public static implicit operator N3(Vector3 v) => new(v.x, v.y, v.z);
	public static implicit operator Vector3(N3 v) => new(v.X, v.Y, v.Z);
	public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

public struct Quaternion
{
	internal Q q;
	Quaternion(Q q) => this.q = q;
	public static Quaternion identity => new(Q.Identity);
	const float Rad = MathF.PI / 180;
	public static Quaternion AngleAxis(float angle, Vector3 axis) => new(Q.CreateFromAxisAngle(N3.Normalize(axis), angle * Rad));
	// The engine's order: about z, then x, then y
	public static Quaternion Euler(float x, float y, float z) => new(Q.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad));
	public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
	public static Vector3 operator *(Quaternion a, Vector3 v) => N3.Transform(v, a.q);
	public static Quaternion Inverse(Quaternion a) => new(Q.Inverse(a.q));
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(Q.Slerp(a.q, b.q, t));

	public static Quaternion LookRotation(Vector3 forward)
	{
		var f = forward.normalized;
		return Euler(-MathF.Asin(f.y) / Rad, MathF.Atan2(f.x, f.z) / Rad, 0);
	}

	public Vector3 eulerAngles {
		get {
			var (x, y, z, w) = (q.X, q.Y, q.Z, q.W);
			float sx = 2 * (w * x - y * z), m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), ey, ez = 0;
			if (MathF.Abs(sx) < 0.9999f) {
				ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				ez = MathF.Atan2(m10, m11);
			}
			else ey = MathF.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z));
			static float D(float r) => (MathF.Round(r / Rad, 3) % 360 + 360) % 360;
			return new(D(MathF.Atan2(sx, MathF.Sqrt(m10 * m10 + m11 * m11))), D(ey), D(ez));
		}
	}
}

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
	public static Color white => new(1, 1, 1);
	public static Color green => new(0, 1, 0);
	public static Color magenta => new(1, 0, 1);
	public static Color operator +(Color p, Color q) => new(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
	public static Color operator *(Color p, float k) => new(p.r * k, p.g * k, p.b * k, p.a * k);
	public static Color operator -(Color p, Color q) => p + q * -1;
}

public struct Bounds
{
	public Vector3 center, size;
	public Bounds(Vector3 center, Vector3 size) => (this.center, this.size) = (center, size);
	public Vector3 extents => size * 0.5f;

	// Per axis, how far outside the box a point lies
	Vector3 Gap(Vector3 p, Vector3 e) => N3.Abs(p - center) - (N3)e;

	public bool Intersects(Bounds o)
	{
		var g = Gap(o.center, extents + o.extents);
		return g.x <= 0 && g.y <= 0 && g.z <= 0;
	}

	public float SqrDistance(Vector3 p) => N3.Max(Gap(p, extents), N3.Zero).LengthSquared();
}

// The unit cube of its transform, a trigger
public class Collider : Component { }

public class Rigidbody : Component
{
	public bool isKinematic;
	public Vector3 velocity;

	// Weaker with distance, lifted by upwardsModifier
	public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
	{
		float distance = (transform.position - position).magnitude;
		if (!isKinematic && distance <= radius)
			velocity += (transform.position - position - Vector3.down * upwardsModifier).normalized * force * (1 - distance / radius) * Engine.dt;
	}
}

public static class Physics
{
	static HashSet<(int, int)> ignored = new();
	static HashSet<(Collider, Collider)> touching = new();

	public static void IgnoreLayerCollision(int a, int b) => ignored.UnionWith(new[] { (a, b), (b, a) });

	public static Collider[] OverlapSphere(Vector3 center, float radius) =>
		Object.FindObjectsOfType<Collider>().Where(c => c.box.SqrDistance(center) <= radius * radius).ToArray();

	// Free bodies fall; colliders that begin to overlap get OnTriggerEnter
	internal static void Step()
	{
		foreach (var rb in Object.FindObjectsOfType<Rigidbody>().Where(r => !r.isKinematic)) {
			rb.velocity += Vector3.down * 9.81f * Engine.dt;
			rb.transform.position += rb.velocity * Engine.dt;
		}
		var cs = Object.FindObjectsOfType<Collider>();
		var boxes = cs.Select(c => c.box).ToArray();
		var now = new HashSet<(Collider, Collider)>();
		// Any overlapping pair on layers that are not ignored gets OnTriggerEnter, with no
		// Rigidbody needed and never OnCollisionEnter. In Unity, a trigger message needs a trigger
		// collider and a Rigidbody on one side. Unity's solid colliders also stop falling bodies,
		// which here pass through.
		for (int i = 0; i < cs.Length; i++)
			for (int j = i + 1; j < cs.Length; j++)
				if (!ignored.Contains((cs[i].gameObject.layer, cs[j].gameObject.layer)) && boxes[i].Intersects(boxes[j])
					&& now.Add((cs[i], cs[j])) && !touching.Contains((cs[i], cs[j]))) {
					Trigger(cs[i], cs[j]);
					Trigger(cs[j], cs[i]);
				}
		touching = now;
	}

	static void Trigger(Collider self, Collider other) =>
		self.gameObject.comps.OfType<MonoBehaviour>().ToList().ForEach(b => Engine.Send(b, "OnTriggerEnter", other));
}

public struct LayerMask
{
	/// <summary>
	/// Only "Default" is known here; Unity gives the index of any layer named in the project
	/// settings and -1 otherwise.
	/// </summary>
	public static int NameToLayer(string name) => name == "Default" ? 0 : -1;
}

public class Material
{
	Dictionary<string, Color> colors = new();
	public Color GetColor(string name) => colors.GetValueOrDefault(name, Color.white);
	public void SetColor(string name, Color c) => colors[name] = c;
}

public class Renderer : Component
{
	public bool enabled = true;
	public Material material { get; } = new();
	public Bounds bounds => box;
}

// The speaker: a line naming its object
public class AudioSource : Behaviour
{
	public override bool enabled { set => Debug.Log($"sound: {name} {((base.enabled = value) ? "on" : "off")}"); }
	/// <summary>
	/// Only writes a log line; no audio is played.
	/// </summary>
	public void Play() => Debug.Log("sound: " + name);
}

public static class Input
{
	public static Dictionary<string, float> axes = new();
	/// <summary>
	/// Gives the value set in axes at once, with no smoothing, and 0 for a name never set. Unity's
	/// GetAxis smooths keyboard input over time and throws ArgumentException for an axis that is
	/// not set up.
	/// </summary>
	public static float GetAxis(string name) => axes.GetValueOrDefault(name);
	public static float GetAxisRaw(string name) => GetAxis(name);
}

public static class Time
{
	public static float deltaTime => Engine.dt;
}

public static class Random
{
	static System.Random r = new();
	public static void InitState(int seed) => r = new(seed);
	public static int Range(int min, int max) => r.Next(min, max);
}

public static class Debug
{
	public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
	/// <summary>
	/// Only sets the flag that stops Engine.Run; Unity closes the player and ignores the call in
	/// the editor.
	/// </summary>
	public static void Quit() => Engine.quit = true;
}
