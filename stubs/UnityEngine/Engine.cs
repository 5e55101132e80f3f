// Stand-in for the Unity engine (not rebuilt): the player loop. The start and the tests drive it a frame at a
// time: scenes are registered by name and built by code, prefabs are registered by Resources path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pendingLevel;
		static bool building;
		internal static bool buildingAsset;

		/// <summary>The frame step in seconds (unscaled).</summary>
		public const float FrameTime = 0.02f;
		public static bool quitRequested;
		/// <summary>Every exception a script threw, as the engine's console would show it.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static IEnumerable<string> SceneNames { get { return scenes.Keys; } }

		/// <summary>Builds a prefab asset: objects made inside are not in the scene and never woken.</summary>
		public static GameObject RegisterPrefab(string path, Func<GameObject> build)
		{
			buildingAsset = true;
			try { return prefabs[path] = build(); }
			finally { buildingAsset = false; }
		}

		/// <summary>Forgets every object, scene, prefab and pending work: a new player.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(g);
			objects.Clear(); pendingDestroy.Clear(); routines.Clear(); scenes.Clear(); prefabs.Clear(); errors.Clear();
			pendingLevel = null; quitRequested = false;
			Time.Reset(); Input.Reset(); GUI.Reset();
			Application.loadedLevelName = ""; Application.loadedLevel = -1;
		}

		public static void LoadLevelNow(string name) { pendingLevel = name; FinishLevelLoad(); }

		internal static void RequestLevel(string name)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered"); return; }
			pendingLevel = name;
		}

		static void FinishLevelLoad()
		{
			string name = pendingLevel;
			pendingLevel = null;
			Debug.Log("Loading level " + name);
			foreach (GameObject g in objects.Where(o => !o.transform.root.gameObject.keep).ToList()) DestroyNow(g);
			Application.loadedLevelName = name;
			Application.loadedLevel = scenes.Keys.ToList().IndexOf(name);
			Time.LevelLoaded();
			int before = objects.Count;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			List<GameObject> made = objects.Skip(before).ToList();
			foreach (GameObject g in made) if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) Awaken(c);
			foreach (GameObject g in objects.ToList())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToList()) Send(c, "OnLevelWasLoaded", Application.loadedLevel);
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Step()
		{
			Input.BeginFrame();
			Time.BeginFrame();
			foreach (MonoBehaviour b in Live()) if (!b.started) { b.started = true; Send(b, "Start", null); }
			while (Time.fixedDeltaTime > 0 && Time.fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				Time.inFixed = true;
				Time.fixedTime += Time.fixedDeltaTime;
				foreach (MonoBehaviour b in Live()) Send(b, "FixedUpdate", null);
				Physics.Simulate(Time.fixedDeltaTime);
				RunRoutines(y => y is WaitForFixedUpdate);
				Time.inFixed = false;
			}
			foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "Update", null);
			RunRoutines(y => !(y is WaitForFixedUpdate) && !(y is WaitForEndOfFrame) && (!(y is WaitForSeconds) || Time.time >= Resume(y)) && (!(y is Coroutine) || ((Coroutine)y).done));
			foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "LateUpdate", null);
			GUI.BeginFrame();
			foreach (MonoBehaviour b in Live()) if (b.started) Send(b, "OnGUI", null);
			GUI.EndFrame();
			RunRoutines(y => y is WaitForEndOfFrame);
			EndFrame();
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0, n = Mathf.CeilToInt(seconds / FrameTime); i < n && !quitRequested; i++) Step();
		}

		static readonly Dictionary<WaitForSeconds, float> waits = new Dictionary<WaitForSeconds, float>();
		static float Resume(object y) { return waits.TryGetValue((WaitForSeconds)y, out float t) ? t : 0; }

		static void EndFrame()
		{
			while (pendingDestroy.Count > 0)
			{
				List<Object> list = pendingDestroy.ToList();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			routines.RemoveAll(r => r.done);
			if (pendingLevel != null) FinishLevelLoad();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject g in objects.ToList())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToList())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && b.isEnabled && b.awoken && g.activeInHierarchy) yield return b;
				}
			}
		}

		internal static void Awaken(Component c)
		{
			if (building || buildingAsset || c.gameObject.destroyed || !objects.Contains(c.gameObject)) return;
			(c as AudioSource)?.Awake();
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Send(b, "Awake", null);
			if (b.isEnabled && !b.destroyed) Send(b, "OnEnable", null);
		}

		internal static Dictionary<GameObject, bool> ActiveStates(GameObject root)
		{
			return root.transform.Descendants().ToDictionary(t => t.gameObject, t => t.gameObject.activeInHierarchy);
		}
		internal static void ActiveChanged(Dictionary<GameObject, bool> before)
		{
			if (building || buildingAsset) return;
			foreach (var kv in before)
			{
				GameObject g = kv.Key;
				bool now = g.activeInHierarchy;
				if (now == kv.Value || g.destroyed || !objects.Contains(g)) continue;
				foreach (Component c in g.components.ToList())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null) continue;
					if (now && !b.awoken) Awaken(b);
					else if (b.awoken && b.isEnabled) Send(b, now ? "OnEnable" : "OnDisable", null);
					if (!now) foreach (Coroutine r in b.routines) r.done = true;
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				foreach (Transform t in g.transform.Descendants().Reverse().ToList())
				{
					GameObject d = t.gameObject;
					foreach (Component c in d.components.ToList()) DestroyComponent(c, d.activeInHierarchy);
					d.destroyed = true;
					objects.Remove(d);
				}
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				DestroyComponent(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool wasActive)
		{
			if (c.destroyed) return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken)
			{
				if (wasActive && b.isEnabled) Send(b, "OnDisable", null);
				Send(b, "OnDestroy", null);
				foreach (Coroutine r in b.routines) r.done = true;
			}
			c.destroyed = true;
			Physics.Forget(c);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		/// <summary>Calls a message by name like the engine does (private too); an IEnumerator result runs as a coroutine.</summary>
		internal static void Send(Component c, string method, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), method);
			if (m == null || c.destroyed) return;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg != null && ps[0].ParameterType.IsInstanceOfType(arg) ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator && c is MonoBehaviour) StartRoutine((MonoBehaviour)c, (IEnumerator)result, null);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
		}

		internal static void LogException(Exception e)
		{
			errors.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string name)
		{
			Coroutine c = new Coroutine { owner = owner, methodName = name };
			c.stack.Push(e);
			owner.routines.RemoveAll(r => r.done);
			owner.routines.Add(c);
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			IEnumerator e = c.stack.Peek();
			bool more;
			try { more = e.MoveNext(); }
			catch (Exception ex) { LogException(ex); more = false; }
			if (!more) { c.done = true; return; }
			c.waitingOn = e.Current;
			WaitForSeconds w = c.waitingOn as WaitForSeconds;
			if (w != null) waits[w] = Time.time + w.seconds;
			c.advancedOnFrame = Time.frameCount;
		}

		static void RunRoutines(Func<object, bool> ready)
		{
			foreach (Coroutine c in routines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.advancedOnFrame == Time.frameCount && !(c.waitingOn is WaitForFixedUpdate) && !(c.waitingOn is WaitForEndOfFrame)) continue;
				if (!ready(c.waitingOn)) continue;
				if (c.waitingOn is WaitForSeconds) waits.Remove((WaitForSeconds)c.waitingOn);
				Advance(c);
			}
		}

		internal static void Later(float seconds, Action action)
		{
			GameObject g = new GameObject("delayed");
			g.AddComponent<MonoBehaviour>().StartCoroutine(LaterRoutine(g, seconds, action));
		}
		static IEnumerator LaterRoutine(GameObject g, float seconds, Action action)
		{
			yield return new WaitForSeconds(seconds);
			action();
			Object.Destroy(g);
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
		}

		// Instantiate: clones the hierarchy and its components, re-pointing references inside the clone.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original;
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try
			{
				copy = CloneTree(src, null, map);
				foreach (var kv in map)
				{
					Component from = kv.Key as Component;
					if (from != null && !(from is Transform)) CopyFields(from, kv.Value, map);
				}
			}
			finally { building = wasBuilding; }
			copy.name = src.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (Transform t in copy.transform.Descendants())
				if (t.gameObject.activeInHierarchy) foreach (Component c in t.gameObject.components.ToList()) Awaken(c);
			return original is Component ? map[original] : copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.selfActive = src.selfActive;
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) { g.transform.parent = parent; }
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			Object o = v as Object;
			if (o != null) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in (IList)v) l.Add(CopyValue(x, map));
				return l;
			}
			Type type = v.GetType();
			if (!type.IsValueType && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object n = Activator.CreateInstance(type);
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}
}
