// Stand-in for the Unity engine (not Unity's code): objects, components, the transform hierarchy,
// messages, coroutines and the frame loop that the host drives through Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string ownName;
		public virtual string name { get { return ownName; } set { ownName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return id; }

		/// <summary>Clones the object's whole hierarchy into the scene; fields that pointed inside the original point at the clone.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var root = Clone(source, null, map);
			foreach (var copy in map.Values)
				if (copy is Component k) Remap(k, map);
			root.name = source.name + "(Clone)";
			root.transform.position = position;
			root.transform.rotation = rotation;
			return map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, null) { tag = source.tag, active = source.active };
			map[source] = go;
			foreach (var c in source.components)
			{
				// MemberwiseClone copies every field, private and unserialized ones too, and the
				// clone shares lists and other reference values with the original; Unity's
				// Instantiate copies only serialized fields and gives the clone its own lists and
				// arrays.
				var k = (Component)c.MemberwiseClone();
				k.id = ++nextId;
				k.gameObject = go;
				// The clone wakes at the next Engine.Step, whereas Unity calls Awake and OnEnable
				// on an active clone before Instantiate returns.
				if (k is Behaviour b) b.awoken = b.started = b.wasOn = false;
				k.Cloned();
				map[c] = k;
				go.Attach(k);
				if (k is Transform t)
				{
					t.children = new List<Transform>();
					t.parentTransform = parent;
					if (parent != null) parent.children.Add(t);
				}
			}
			foreach (var child in source.transform.children)
				Clone(child.gameObject, go.transform, map);
			return go;
		}

		static void Remap(Component k, Dictionary<Object, Object> map)
		{
			for (var type = k.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(k);
					if (v is Object o && map.TryGetValue(o, out var n))
						f.SetValue(k, n);
					else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						var copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var m)) copy.SetValue(m, i);
						f.SetValue(k, copy);
					}
				}
		}

		/// <summary>The first component of the type on an active scene object.</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (var c in Engine.components)
				if (type.IsInstanceOfType(c) && c.live) return c;
			return null;
		}

		/// <summary>Every component of the type on active scene objects.</summary>
		public static Object[] FindObjectsOfType(Type type) { return Engine.components.Where(c => type.IsInstanceOfType(c) && c.live).ToArray(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj) Engine.destroys.Add((obj, t > 0 ? Time.time + t : float.MinValue));
		}

		/// <summary>
		/// No OnDisable or OnDestroy is called here, unlike Unity, which calls both when it
		/// destroys a component or object.
		/// </summary>
		internal void Kill()
		{
			if (destroyed) return;
			destroyed = true;
			if (this is GameObject go)
			{
				foreach (var child in go.transform.children.ToArray()) child.gameObject.Kill();
				foreach (var c in go.components) c.destroyed = true;
				go.transform.parentTransform?.children.Remove(go.transform);
				Engine.objects.Remove(go);
				Engine.components.RemoveAll(c => ReferenceEquals(c.gameObject, go));
			}
			else if (this is Component c)
			{
				c.gameObject.components.Remove(c);
				Engine.components.Remove(c);
			}
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true, prefab;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, null) { AddComponent<Transform>(); }
		internal GameObject(string name, object bare) { this.name = name; Engine.objects.Add(this); }

		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool inScene { get { return !destroyed && !transform.root.gameObject.prefab; } }
		/// <summary>
		/// OnEnable runs only at the next Engine.Step and OnDisable never, where Unity calls them
		/// inside SetActive.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		internal void Attach(Component c)
		{
			components.Add(c);
			Engine.components.Add(c);
			if (c is Transform t) transform = t;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			if (c is Transform t && transform != null)
			{
				// A RectTransform takes the place of the plain Transform, keeping the hierarchy.
				var old = transform;
				t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
				t.children = old.children;
				foreach (var child in t.children) child.parentTransform = t;
				t.parentTransform = old.parentTransform;
				if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = t;
				components.Remove(old);
				Engine.components.Remove(old);
			}
			Attach(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (var c in components)
				if (c is T t) return t;
			return null;
		}

		internal T[] GetComponents<T>() where T : Component
		{
			var all = new List<T>();
			foreach (var c in components)
				if (c is T t) all.Add(t);
			return all.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy) return null;
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (var child in transform.children)
			{
				var found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}

		internal void SendMessage(string methodName) { Engine.Send(this, methodName, false, null, false); }
		internal void SendMessage(string methodName, object value) { Engine.Send(this, methodName, true, value, false); }
		public void SendMessageUpwards(string methodName) { Engine.Send(this, methodName, false, null, true); }
		public void SendMessageUpwards(string methodName, object value) { Engine.Send(this, methodName, true, value, true); }

		static IEnumerable<GameObject> Seen()
		{
			foreach (var go in Engine.objects.ToArray())
				if (go.inScene && go.activeInHierarchy) yield return go;
		}
		public static GameObject Find(string name)
		{
			foreach (var go in Seen()) if (go.name == name) return go;
			return null;
		}
		/// <summary>
		/// An undefined tag gives null here, where Unity throws; any string can also be set as a
		/// tag, which Unity refuses.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (var go in Seen()) if (go.tag == tag) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var all = new List<GameObject>();
			foreach (var go in Seen()) if (go.tag == tag) all.Add(go);
			return all.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public void SendMessageUpwards(string methodName) { gameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { gameObject.SendMessageUpwards(methodName, value); }
		internal bool live { get { return !destroyed && gameObject.inScene && gameObject.activeInHierarchy; } }
		internal new object MemberwiseClone() { return base.MemberwiseClone(); }
		internal virtual void Tick() { }
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awoken, started, wasOn;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return Engine.Start(this, Engine.Call(this, methodName, false, null) as IEnumerator); }
		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal double resumeAt;
		internal int lastFrame;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// World position and rotation are kept, but not world scale, which Unity's parent
				// setter keeps as well.
				var p = position; var r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p; rotation = r;
			}
		}
		internal Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			// Parents' scale is left out, where Unity's world position scales the local offset by
			// each parent's scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void LookAt(Vector3 worldPosition)
		{
			var d = worldPosition - position;
			if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d);
		}
		public void Translate(Vector3 translation) { position += rotation * translation; }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}

	public sealed class RectTransform : Transform { }

	/// <summary>The host's side of the stand-in: scenes, prefabs, the log and the frame loop.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static int frame;
		internal static int? pendingScene;
		internal static string sceneName;
		internal static double clock;

		/// <summary>Receives every line that Debug logs; errors start with "Error: ".</summary>
		public static Action<string> Log = line => { };
		public static string SceneName { get { return sceneName; } }

		public static void AddScene(int index, string name, Action build) { scenes[index] = (name, build); }
		internal static bool HasScene(int index) { return scenes.ContainsKey(index); }
		internal static int SceneIndex(string name)
		{
			foreach (var s in scenes) if (s.Value.name == name) return s.Key;
			return -1;
		}

		/// <summary>Keeps an object and its children out of the scene, as a prefab.</summary>
		public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }

		public static void Step(float seconds)
		{
			frame++;
			Input.NextFrame();
			Time.deltaTime = seconds * Time.timeScale;
			clock += Time.deltaTime;
			Time.time = (float)clock;
			foreach (var c in components.ToArray())
			{
				if (!(c is MonoBehaviour b)) continue;
				if (!b.live) { b.wasOn = false; continue; }
				if (!b.awoken) { b.awoken = true; Call(b, "Awake", false, null); }
				if (b.enabled && !b.wasOn && b.live) Call(b, "OnEnable", false, null);
				b.wasOn = b.enabled;
			}
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour b && b.awoken && !b.started && b.enabled && b.live) { b.started = true; if (Call(b, "Start", false, null) is IEnumerator e) Start(b, e); }
			Physics.Simulate();
			foreach (var c in components.ToArray())
				if (!(c is MonoBehaviour) && (!(c is Behaviour e) || e.enabled) && c.live) c.Tick();
			Each("Update");
			foreach (var r in routines.ToArray())
				if (!r.done && r.lastFrame != frame && clock + 1e-4 >= r.resumeAt) Resume(r);
			routines.RemoveAll(r => r.done);
			Each("LateUpdate");
			foreach (var d in destroys.ToArray())
				if (d.at <= Time.time) { destroys.Remove(d); d.obj.Kill(); }
			if (pendingScene is int index) Load(index);
		}

		static void Each(string callback)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour b && b.started && b.enabled && b.live) Call(b, callback, false, null);
		}

		static void Load(int index)
		{
			pendingScene = null;
			// Objects marked through Engine.Prefab are destroyed here too, while Unity's prefab
			// assets outlive a scene load.
			foreach (var go in objects.ToArray()) go.Kill();
			objects.Clear(); components.Clear(); routines.Clear(); destroys.Clear();
			Physics.Clear();
			Application.loadedLevel = index;
			sceneName = scenes[index].name;
			scenes[index].build();
		}

		static MethodInfo Find(Type type, string name, bool oneArgument)
		{
			if (methods.TryGetValue((type, name, oneArgument), out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == (oneArgument ? 1 : 0)) { found = m; break; }
			return methods[(type, name, oneArgument)] = found;
		}

		/// <summary>Calls a method by name, as Unity does its callbacks; an exception is logged and the frame goes on.</summary>
		internal static object Call(MonoBehaviour b, string name, bool oneArgument, object value)
		{
			var m = Find(b.GetType(), name, oneArgument);
			if (m == null) return null;
			try
			{
				return m.Invoke(b, oneArgument ? new[] { value } : null);
			}
			catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException); }
			catch (ArgumentException ex) { Debug.LogError(ex.Message); }
			return null;
		}

		internal static bool Has(GameObject go, string name, bool oneArgument)
		{
			foreach (var c in go.components)
				if (c is MonoBehaviour b && Find(b.GetType(), name, oneArgument) != null) return true;
			return false;
		}

		/// <summary>
		/// Components on inactive objects receive the message too, where Unity sends messages to no
		/// inactive object.
		/// </summary>
		internal static void Send(GameObject go, string name, bool oneArgument, object value, bool upwards)
		{
			bool received = false;
			for (var t = go.transform; t != null; t = upwards ? t.parent : null)
				foreach (var c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour b && Find(b.GetType(), name, oneArgument) != null)
					{
						received = true;
						if (Call(b, name, oneArgument, value) is IEnumerator e) Start(b, e);
					}
			if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Coroutine { owner = owner, body = body };
			if (body == null) return r;
			Resume(r);
			if (!r.done) routines.Add(r);
			return r;
		}

		static void Resume(Coroutine r)
		{
			if (!r.owner.live) { r.done = true; return; }
			try
			{
				if (!r.body.MoveNext()) { r.done = true; return; }
			}
			catch (Exception ex) { Debug.LogError(ex); r.done = true; return; }
			r.lastFrame = frame;
			// Any yielded value other than WaitForSeconds, a nested Coroutine included, resumes on
			// the next frame; Unity waits for a yielded Coroutine to finish first.
			r.resumeAt = r.body.Current is WaitForSeconds w ? clock + w.seconds : 0;
		}
	}
}
