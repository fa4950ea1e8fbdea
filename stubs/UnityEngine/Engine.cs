// Stand-in for the Unity runtime: the object registry, message dispatch, the frame (Start, Update, Invoke,
// animation and audio clocks, LateUpdate, OnPostRender, end-of-frame destroys) and scene loading.
// The player (stubs/UnityPlayer) drives it and builds the scenes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static List<GameObject> _objects = new List<GameObject>();
		static List<Object> _toDestroy = new List<Object>();
		class Delayed { public Object obj; public float time; }
		static List<Delayed> _delayed = new List<Delayed>();
		class Invocation { public MonoBehaviour target; public string method; public float time; public float repeat; }
		static List<Invocation> _invokes = new List<Invocation>();
		static Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

		// set by the player: builds the named scene's objects
		public static Action<string> sceneBuilder;
		public static string[] sceneNames = new string[0];
		internal static string _pendingScene;
		static bool _building;
		public static string loadedScene = "";
		// every exception a message threw, for the player and the tests
		public static List<Exception> exceptions = new List<Exception>();

		internal static void Register(GameObject go) { _objects.Add(go); }
		public static List<GameObject> Objects() { return _objects.FindAll(o => !o._destroyed); }

		// a prefab template: kept for Instantiate, never sent messages
		public static void MakePrefab(GameObject go)
		{
			go._prefab = true;
			foreach (Transform c in go.transform._children) MakePrefab(c.gameObject);
		}
		public static bool IsPrefab(GameObject go) { return go._prefab; }
		static bool Live(GameObject go) { return go._active && !go._prefab && !go._destroyed; }

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (_methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
				}
				if (m != null) break;
			}
			_methods[key] = m;
			return m;
		}
		public static bool Send(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return false;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : args.Length > 0 ? args : new object[] { null });
			}
			catch (TargetInvocationException e)
			{
				exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException.ToString());
			}
			return true;
		}

		static void Awaken(MonoBehaviour b)
		{
			if (b._awoken) return;
			b._awoken = true;
			Send(b, "Awake");
			if (b._enabled && !b._destroyed && Live(b._gameObject)) Send(b, "OnEnable");
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = go;
			go._components.Add(c);
			if (c is MonoBehaviour && Live(go) && !_building) Awaken((MonoBehaviour)c);
			return c;
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go._active == value || go._destroyed) return;
			go._active = value;
			if (go._prefab || _building) return;
			foreach (Component c in go._components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b._destroyed) continue;
				if (go._active != value) break;
				if (value)
				{
					if (!b._awoken) Awaken(b);
					else if (b._enabled) Send(b, "OnEnable");
				}
				else if (b._awoken && b._enabled) Send(b, "OnDisable");
			}
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b._enabled == value) return;
			b._enabled = value;
			MonoBehaviour m = b as MonoBehaviour;
			if (m != null && m._awoken && !m._destroyed && Live(m._gameObject)) Send(m, value ? "OnEnable" : "OnDisable");
		}

		// Instantiate: deep copy of a subtree, references into it remapped to the copy
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is Mesh) return ((Mesh)original).Copy();
			if (original is Material) return new Material((Material)original);
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null) return (Object)original.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			List<GameObject> created = new List<GameObject>();
			foreach (Object o in map.Values) if (o is GameObject) created.Add((GameObject)o);
			foreach (GameObject go in created)
			{
				if (!Live(go)) continue;
				foreach (Component c in go._components.ToArray())
					if (c is MonoBehaviour && !c._destroyed) Awaken((MonoBehaviour)c);
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go._active = source._active;
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform._parent = parent;
			if (parent != null) parent._children.Add(go.transform);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source._components)
			{
				if (c is Transform || c._destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n._gameObject = go;
				if (c is Behaviour) ((Behaviour)n)._enabled = ((Behaviour)c)._enabled;
				go._components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform._children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			// Only public fields of game classes are copied; private ones are skipped even when
			// marked SerializeField, unlike Unity's Instantiate, which copies those too.
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (f.DeclaringType.Assembly == typeof(Engine).Assembly) return true;
			return f.IsPublic;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "_gameObject" || f.Name.StartsWith("<") && f.DeclaringType.Assembly != typeof(Engine).Assembly || !Serialized(f)) continue;
					if (f.DeclaringType.Assembly == typeof(Engine).Assembly && (f.Name == "_awoken" || f.Name == "_started" || f.Name == "_enabled" || f.Name == "_destroyed")) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			if (v.GetType().IsValueType) return v;
			if (v is Array)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return a.Clone();
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is System.Collections.IList && v.GetType().IsGenericType)
			{
				System.Collections.IList l = (System.Collections.IList)Activator.CreateInstance(v.GetType());
				foreach (object o in (System.Collections.IList)v) l.Add(CopyValue(o, map));
				return l;
			}
			if (v.GetType().IsSerializable || v.GetType().Assembly == typeof(Engine).Assembly)
			{
				object n = Activator.CreateInstance(v.GetType(), true);
				CopyFields(v, n, map);
				return n;
			}
			return null;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj._destroyed) return;
			if (t > 0f) _delayed.Add(new Delayed { obj = obj, time = t });
			else if (!_toDestroy.Contains(obj)) _toDestroy.Add(obj);
		}

		public static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj._destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = obj as Component;
				// Destroying a Transform here just marks it destroyed, so transform then compares
				// equal to null, unlike Unity, which refuses with an error and keeps it.
				if (c == null || c is Transform) { obj._destroyed = true; return; }
				Farewell(c);
				c._gameObject._components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go._components.ToArray()) Farewell(c);
			go._destroyed = true;
			if (go.transform._parent != null) go.transform._parent._children.Remove(go.transform);
			_objects.Remove(go);
		}

		static void Farewell(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b._awoken && !b._destroyed)
			{
				if (b._enabled && Live(b._gameObject)) Send(b, "OnDisable");
				Send(b, "OnDestroy");
			}
			c._destroyed = true;
			_invokes.RemoveAll(i => i.target == c);
		}

		internal static void AddInvoke(MonoBehaviour b, string method, float time, float repeat)
		{
			_invokes.Add(new Invocation { target = b, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour b, string method)
		{
			_invokes.RemoveAll(i => i.target == b && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour b, string method)
		{
			return _invokes.Exists(i => i.target == b && i.method == method);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> res = new List<MonoBehaviour>();
			foreach (GameObject go in _objects.ToArray())
			{
				if (!Live(go)) continue;
				foreach (Component c in go._components)
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b._enabled && b._awoken && !b._destroyed) res.Add(b);
				}
			}
			return res;
		}
		static bool Running(MonoBehaviour b) { return !b._destroyed && b._enabled && Live(b._gameObject); }

		// one frame of deltaTime seconds
		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Time.fixedTime = Time.time;
			foreach (MonoBehaviour b in Behaviours())
				if (!b._started && Running(b)) { b._started = true; Send(b, "Start"); }
			// FixedUpdate runs exactly once per frame, with fixedTime equal to time, unlike Unity,
			// which runs it zero or more times per frame on a fixed step.
			foreach (MonoBehaviour b in Behaviours())
				if (b._started && Running(b)) Send(b, "FixedUpdate");
			foreach (MonoBehaviour b in Behaviours())
				if (b._started && Running(b)) Send(b, "Update");
			foreach (Invocation i in _invokes.ToArray())
			{
				if (i.time > Time.time + 1e-4f || !_invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.time += i.repeat;
				else _invokes.Remove(i);
				if (!i.target._destroyed) Send(i.target, i.method);
			}
			foreach (GameObject go in _objects.ToArray())
			{
				if (!Live(go)) continue;
				foreach (Component c in go._components.ToArray())
				{
					if (c is Animation) ((Animation)c).Advance(Time.deltaTime);
					else if (c is AudioSource) ((AudioSource)c).Advance(Time.deltaTime);
				}
			}
			foreach (MonoBehaviour b in Behaviours())
				if (b._started && Running(b)) Send(b, "LateUpdate");
			foreach (MonoBehaviour b in Behaviours())
				if (Running(b) && b.GetComponent<Camera>() != null) Send(b, "OnPostRender");
			foreach (Delayed d in _delayed.ToArray())
			{
				d.time -= Time.deltaTime;
				if (d.time <= 0f) { _delayed.Remove(d); Destroy(d.obj, 0f); }
			}
			while (_toDestroy.Count > 0)
			{
				Object o = _toDestroy[0];
				_toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			Input.EndFrame();
			if (_pendingScene != null)
			{
				string scene = _pendingScene;
				_pendingScene = null;
				LoadScene(scene);
			}
		}

		public static void LoadScene(string scene)
		{
			foreach (GameObject go in _objects.ToArray())
				if (!go._destroyed && go.transform._parent == null && !go._dontDestroy) DestroyNow(go);
			_delayed.Clear();
			loadedScene = scene;
			// as a scene loads, its objects get Awake once all of them are built, with their fields set
			int first = _objects.Count;
			_building = true;
			try
			{
				if (sceneBuilder != null) sceneBuilder(scene);
			}
			finally
			{
				_building = false;
			}
			foreach (GameObject go in _objects.GetRange(first, _objects.Count - first))
			{
				if (!Live(go)) continue;
				foreach (Component c in go._components.ToArray())
					if (c is MonoBehaviour && !c._destroyed && Live(go)) Awaken((MonoBehaviour)c);
			}
			int index = Array.IndexOf(sceneNames, scene);
			foreach (MonoBehaviour b in Behaviours()) Send(b, "OnLevelWasLoaded", index);
		}

		// back to an empty world (the player does it before a new game)
		public static void Reset()
		{
			foreach (GameObject go in _objects.ToArray()) DestroyNow(go);
			_objects.Clear(); _toDestroy.Clear(); _delayed.Clear(); _invokes.Clear(); exceptions.Clear();
			_pendingScene = null;
			Time.time = Time.fixedTime = 0f;
			Time.frameCount = 0;
		}
	}
}
