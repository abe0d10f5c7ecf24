// The host's side of the engine stand-in: it does what the Unity player does around the scripts.
// Step(deltaTime) runs one frame (Start, FixedUpdate, Update, due Invokes, coroutines, LateUpdate,
// end-of-frame coroutines, destroys, a pending scene load); Quit sends OnApplicationQuit; Reset clears all for a test.
// Messages (Awake, Start, Update, ...) are found by name, private or public; an exception in one is logged, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		class Invocation { public MonoBehaviour target; public string method; public float at; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool cloning;
		internal static string pendingScene;

		/// <summary>Raised after a scene load has cleared the old scene: the host builds the named scene's objects here.</summary>
		public static event Action<string> SceneLoaded;
		/// <summary>Exceptions thrown by messages the loop sent; Unity logs them and goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static GameObject[] Live() { return objects.FindAll(o => !o.destroyed).ToArray(); }

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; break; }
			return methods[key] = found;
		}

		internal static object Call(Component c, string name, object arg)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e)
			{
				Exceptions.Add(e.InnerException);
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		internal static void Wake(Component c)
		{
			if (!c.awoken) { c.awoken = true; Call(c, "Awake", null); }
			if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (cloning || was == go.activeInHierarchy) return;
			Propagate(go, go.activeInHierarchy);
		}

		static void Propagate(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (nowActive) Wake(c);
				else if (c.awoken && c is Behaviour b && b.enabled) Call(c, "OnDisable", null);
			}
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) Propagate(child.gameObject, nowActive);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in Live())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb) yield return mb;
		}

		static void Send(string message, bool started)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started == started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled)
				{
					if (!started) mb.started = true;
					object r = Call(mb, message, null);
					if (r is IEnumerator e) StartCoroutine(mb, e);
				}
		}

		public static void Step(float deltaTime)
		{
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += deltaTime;
			Time.frameCount++;
			Send("Start", false);
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero or
			// more times on a fixed timestep.
			Send("FixedUpdate", true);
			Send("Update", true);
			foreach (Invocation inv in invokes.FindAll(i => i.at <= Time.time))
			{
				invokes.Remove(inv);
				if (inv.target) Call(inv.target, inv.method, null);
			}
			RunCoroutines(false);
			Send("LateUpdate", true);
			RunCoroutines(true);
			foreach (KeyValuePair<Object, float> d in destroyQueue.FindAll(d => d.Value <= Time.time))
			{
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingScene != null) LoadPendingScene();
		}

		/// <summary>Runs frames of the given length until the given unscaled time has passed.</summary>
		public static void Run(float seconds, float deltaTime)
		{
			for (float t = 0; t < seconds; t += deltaTime) Step(deltaTime);
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnApplicationQuit", null);
			foreach (GameObject go in Live()) if (go.transform.parent == null) DestroyNow(go);
		}

		/// <summary>Forgets every object, timer and coroutine, and starts the clock again: a fresh player for a test.</summary>
		public static void Reset(string sceneName = "")
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); Exceptions.Clear();
			SceneLoaded = null;
			pendingScene = null;
			SceneManager.loadedSceneName = sceneName;
			Time.timeScale = 1f; Time.time = 0; Time.unscaledTime = 0; Time.deltaTime = 0; Time.unscaledDeltaTime = 0; Time.frameCount = 0;
		}

		static void LoadPendingScene()
		{
			string scene = pendingScene;
			pendingScene = null;
			foreach (GameObject go in Live()) if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			SceneManager.loadedSceneName = scene;
			SceneLoaded?.Invoke(scene);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new Invocation { target = target, method = method, at = Time.time + delay });
		}

		/// <summary>Marks an object the host built as a prefab asset: Destroy refuses it and everything under it, as Unity refuses an asset.</summary>
		public static void MarkPrefab(GameObject prefab) { prefab.prefabAsset = true; }

		internal static bool IsPrefabAsset(Object obj)
		{
			for (Transform t = obj is GameObject go ? go.transform : ((Component)obj).transform; t != null; t = t.parent)
				if (t.gameObject.prefabAsset) return true;
			return false;
		}

		internal static void ScheduleDestroy(Object obj, float at) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, at)); }

		/// <summary>
		/// Destroying a Transform does nothing here, with no message; Unity refuses it and logs an
		/// error.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				// As in Unity, every component gets OnDisable, then OnDestroy, while its siblings are still alive.
				Component[] parts = go.components.ToArray();
				foreach (Component c in parts) if (c.awoken && c is Behaviour b && b.enabled && go.activeInHierarchy) Call(c, "OnDisable", null);
				foreach (Component c in parts) if (c.awoken) Call(c, "OnDestroy", null);
				foreach (Component c in parts) c.destroyed = true;
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (!(obj is Transform))
			{
				DestroyComponent((Component)obj);
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable", null);
			if (c.awoken) Call(c, "OnDestroy", null);
			c.destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (routine == null) { co.done = true; return co; }
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.steppedFrame = Time.frameCount;
			co.waitCo = null; co.resumeAt = 0; co.endOfFrame = false;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Exceptions.Add(e); Debug.LogError(e); more = false; }
			if (!more) { co.done = true; coroutines.Remove(co); return; }
			object y = co.routine.Current;
			if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
			else if (y is Coroutine c) co.waitCo = c;
			else if (y is WaitForEndOfFrame) co.endOfFrame = true;
			else if (y is IEnumerator e) co.waitCo = StartCoroutine(co.owner, e);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (endOfFrame ? co.endOfFrame : !co.endOfFrame && co.steppedFrame != Time.frameCount && (co.waitCo == null || co.waitCo.done) && Time.time >= co.resumeAt)
					Advance(co);
			}
		}

		internal static Object Clone(Object original, Transform parent)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			cloning = true;
			GameObject root;
			try
			{
				root = CloneTree(source, map);
				root.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
				if (parent != null) root.transform.SetParent(parent, false);
				else { root.transform.localPosition = source.transform.position; root.transform.localRotation = source.transform.rotation; }
			}
			finally { cloning = false; }
			if (root.activeInHierarchy) Propagate(root, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag };
			if (source.transform is RectTransform) copy.SetTransform(new RectTransform());
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform)
				if (!child.gameObject.destroyed) CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			copy.SetActive(source.activeSelf);
			return copy;
		}

		static readonly object Keep = new object();

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					object value = CopyValue(f.GetValue(from), map, depth);
					if (value != Keep) f.SetValue(to, value);
				}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null list, array or serializable object stays null in the copy; Unity's serializer
			// gives the clone an empty one instead.
			if (value == null) return null;
			Type type = value.GetType();
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (type.IsValueType || value is string) return value;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			// Serializable objects nested seven levels deep keep the clone's own default value,
			// where Unity's serializer goes to ten levels.
			if (type.IsSerializable && !(value is Delegate) && !(value is IDictionary) && depth < 7)
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				CopyFields(value, copy, type, map, depth + 1);
				return copy;
			}
			return Keep;
		}
	}
}
