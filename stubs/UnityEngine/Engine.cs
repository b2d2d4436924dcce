// Stand-in for the Unity player loop: the host's side of the stand-in engine. The host builds scenes,
// registers levels, makes prefabs and calls Step once a frame; the engine calls the scripts' lifecycle
// methods, messages, invokes and coroutines. Not Unity's code.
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
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<(Object, float)> pendingDestroys = new List<(Object, float)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour, string, float)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<(string, Action)> levels = new List<(string, Action)>();
		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
		static List<MonoBehaviour> awakeQueue;
		internal static string levelToLoad;

		/// <summary>True once Application.Quit has been called.</summary>
		public static bool HasQuit { get; internal set; }

		/// <summary>Empties the scene and all engine state: time, input, levels, GUI, physics settings.</summary>
		public static void Reset()
		{
			objects.Clear();
			behaviours.Clear();
			pendingDestroys.Clear();
			coroutines.Clear();
			invokes.Clear();
			levels.Clear();
			awakeQueue = null;
			levelToLoad = null;
			HasQuit = false;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			Input.Reset();
			GUI.Reset();
			Physics.Reset();
			Terrain.activeTerrain = null;
			RenderSettings.Reset();
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
		}

		/// <summary>Runs build, then wakes every behaviour it added, as a scene load does after all its objects exist.</summary>
		public static void Build(Action build)
		{
			bool outer = awakeQueue == null;
			if (outer) awakeQueue = new List<MonoBehaviour>();
			try { build(); }
			finally {
				if (outer) {
					List<MonoBehaviour> queue = awakeQueue;
					awakeQueue = null;
					foreach (MonoBehaviour b in queue) Awake(b);
				}
			}
		}

		/// <summary>A GameObject outside the scene, to serve as Instantiate's original (a prefab asset).</summary>
		public static GameObject MakePrefab(string name) { return new GameObject(name, false); }

		/// <summary>Registers a level under a name; levels are numbered in the order they are added.</summary>
		public static void AddLevel(string name, Action build) { levels.Add((name, build)); }

		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			Input.BeginFrame();
			foreach (MonoBehaviour b in Live()) {
				if (!b.started && b.awoken && b.enabled) {
					b.started = true;
					Call(b, "Start");
				}
			}
			// FixedUpdate runs exactly once per Step with the frame's deltaTime, however long the
			// frame, whereas Unity runs it zero or more times per frame at a fixed timestep.
			foreach (MonoBehaviour b in Live()) if (b.enabled && b.started) Call(b, "FixedUpdate");
			Physics.Step(deltaTime);
			foreach (MonoBehaviour b in Live()) if (b.enabled && b.started) Call(b, "Update");
			foreach (var inv in invokes.Where(i => i.Item3 <= Time.time).ToList()) {
				invokes.Remove(inv);
				if (inv.Item1) Call(inv.Item1, inv.Item2);
			}
			// A coroutine stops only when its behaviour or GameObject is destroyed; deactivating
			// the GameObject does not stop it here, while Unity stops all of that object's
			// coroutines.
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && co.owner && Time.time >= co.resumeAt && (co.waitingFor == null || co.waitingFor.done)) Resume(co);
			foreach (MonoBehaviour b in Live()) if (b.enabled && b.started) Call(b, "LateUpdate");
			GUI.BeginFrame();
			foreach (MonoBehaviour b in Live()) if (b.enabled && b.started) Call(b, "OnGUI");
			foreach (var d in pendingDestroys.Where(d => d.Item2 <= Time.time).ToList()) {
				pendingDestroys.Remove(d);
				DestroyNow(d.Item1);
			}
			if (levelToLoad != null) LoadPendingLevel();
		}

		static List<MonoBehaviour> Live()
		{
			behaviours.RemoveAll(b => !b.Alive);
			return behaviours.Where(b => b.gameObject.inScene && b.gameObject.active).ToList();
		}

		static void LoadPendingLevel()
		{
			string name = levelToLoad;
			levelToLoad = null;
			foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(o);
			pendingDestroys.Clear();
			int index = levels.FindIndex(l => l.Item1 == name);
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			// An unknown name still empties the scene and sets loadedLevel to -1 and
			// loadedLevelName to that name, whereas Unity reports an error and does not load it.
			if (index >= 0) Build(levels[index].Item2);
		}

		internal static void Register(Component c)
		{
			if (!(c is MonoBehaviour b) || behaviours.Contains(b)) return;
			behaviours.Add(b);
			if (b.awoken) return;
			// Awake is called even when the GameObject is inactive, while Unity holds Awake back
			// until the object is first activated.
			if (awakeQueue != null) awakeQueue.Add(b);
			else Awake(b);
		}

		static void Awake(MonoBehaviour b)
		{
			if (b.awoken || !b.Alive) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go) {
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				// Every behaviour's OnDestroy runs while its siblings are still on the object, as in Unity.
				List<MonoBehaviour> own = go.components.OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList();
				foreach (MonoBehaviour b in own) if (b.awoken) Call(b, "OnDestroy");
				foreach (MonoBehaviour b in own) { b.destroyed = true; go.components.Remove(b); }
				go.destroyed = true;
				go.SetInScene(false);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			} else if (obj is Component c) {
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else {
				obj.destroyed = true;
			}
		}

		internal static Type FindType(string name)
		{
			if (typesByName.TryGetValue(name, out Type known)) return known;
			string engine = typeof(Component).Assembly.GetName().Name;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				// Components live in this assembly or in those built against it; scanning every loaded assembly takes seconds.
				if (a != typeof(Component).Assembly && !a.GetReferencedAssemblies().Any(r => r.Name == engine)) continue;
				Type t;
				try { t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x)); }
				catch (ReflectionTypeLoadException) { continue; }
				if (t != null) return typesByName[name] = t;
			}
			return null;
		}

		static MethodInfo FindMethod(Type type, string name, bool withValue)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			MethodInfo best = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly)) {
					if (m.Name != name) continue;
					int n = m.GetParameters().Length;
					if (n == (withValue ? 1 : 0)) return m;
					if (n <= 1 && best == null) best = m;
				}
			}
			return best;
		}

		/// <summary>Calls a method by name on a behaviour, as the engine calls its messages; false if it has none.</summary>
		internal static bool Call(MonoBehaviour b, string name, object value = null, bool withValue = false)
		{
			MethodInfo m = FindMethod(b.GetType(), name, withValue);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) };
			object result;
			try { result = m.Invoke(b, args); }
			catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator routine) b.StartCoroutine(routine);
			return true;
		}

		static object Convert(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(value, type);
			return value;
		}

		internal static bool Deliver(GameObject target, string methodName, object value)
		{
			bool received = false;
			foreach (Component c in target.components.ToList())
				if (c is MonoBehaviour b && b.Alive) received |= Call(b, methodName, value, value != null);
			return received;
		}

		internal static void ReportNoReceiver(GameObject target, string methodName)
		{
			Console.Error.WriteLine("SendMessage " + methodName + " has no receiver! (" + target.name + ")");
		}

		internal static void Resume(Coroutine co)
		{
			co.waitingFor = null;
			if (!co.routine.MoveNext()) {
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			object y = co.routine.Current;
			co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : Time.time + 1e-6f;
			if (y is Coroutine other) co.waitingFor = other;
			else if (y is IEnumerator nested) co.waitingFor = co.owner.StartCoroutine(nested);
		}

		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType());
				cc.owner = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) {
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
			}
			return copy;
		}

		/// <summary>Copies the field values of each cloned component, pointing references inside the copied tree at the copies.</summary>
		internal static void FinishClone(Dictionary<Object, Object> map)
		{
			foreach (var pair in map.ToList()) {
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType) {
					if (t == typeof(MonoBehaviour)) continue;
					// Every instance field is copied, private and non-serialized ones included,
					// while Unity's Instantiate copies only serialized fields and leaves the rest
					// at their initial values.
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
			if (value is System.Array a) {
				var copy = (System.Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is UnityScript.Lang.Array list) {
				var copy = new UnityScript.Lang.Array();
				for (int i = 0; i < list.length; i++) copy.push(CopyValue(list[i], map));
				return copy;
			}
			return value;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
		public static void LoadLevel(int index) { Engine.levelToLoad = Engine.levels[index].Item1; }

		public static void Quit()
		{
			foreach (MonoBehaviour b in Engine.behaviours.Where(b => b.Alive).ToList()) Engine.Call(b, "OnApplicationQuit");
			Engine.HasQuit = true;
		}
	}
}
