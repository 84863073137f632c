// Stand-in for the Unity player loop: scenes, the frame loop, coroutines, Invoke, messages and Instantiate.
// Runtime itself is not Unity API: it is what the host calls to register scenes, make prefabs and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public static class Runtime
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double at;
			public float repeat;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static bool loading;
		static List<Behaviour> pendingAwake = new List<Behaviour>();
		static List<string> sceneNames = new List<string>();
		static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static string pendingLevel;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested;
		/// <summary>Receives every line that Debug prints.</summary>
		public static Action<string> log = Console.WriteLine;

		public static void RegisterScene(string name, Action build)
		{
			sceneNames.Add(name);
			sceneBuilders[name] = build;
		}

		/// <summary>Makes a prefab: an object outside the scene that only Instantiate brings in.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name, false);
		}

		/// <summary>Finds a scene object by name, inactive ones too.</summary>
		public static GameObject FindAny(string name)
		{
			return objects.Find(go => go.name == name && !go.destroyed);
		}

		/// <summary>Destroys every object, kept ones too, and forgets the scenes: a fresh player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingAwake.Clear();
			sceneNames.Clear();
			sceneBuilders.Clear();
			pendingLevel = null;
			quitRequested = false;
			Social.Active = null;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
		}

		internal static void RequestLoad(string name)
		{
			if (!sceneBuilders.ContainsKey(name)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = name;
		}

		/// <summary>Loads a level at once: everything not kept is destroyed, the scene is built and woken.</summary>
		public static void LoadLevel(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.transform.root.gameObject.keep) DestroyNow(go);
			Physics.Reset();
			log("[load] " + name);
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneNames.IndexOf(name);
			loading = true;
			try {
				sceneBuilders[name]();
			} finally {
				loading = false;
			}
			WakePending();
			foreach (GameObject go in objects.ToArray())
				Send(go, "OnLevelWasLoaded", Application.loadedLevel);
		}

		internal static void Created(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || !c.gameObject.inScene) return;
			pendingAwake.Add(b);
			if (!loading) WakePending();
		}

		static void WakePending()
		{
			while (pendingAwake.Count > 0) {
				Behaviour[] batch = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (Behaviour b in batch) Wake(b);
			}
		}

		static void Wake(Behaviour b)
		{
			if (b.awoken || b.destroyed || !b.gameObject.inScene || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			if (b is MonoBehaviour) Call((MonoBehaviour)b, "Awake", null);
			else b.Woken();
		}

		internal static void AwakeAll(GameObject go)
		{
			if (!go.inScene || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is Behaviour) {
					if (loading) pendingAwake.Add((Behaviour)c);
					else Wake((Behaviour)c);
				}
			foreach (Transform child in go.transform.children.ToArray()) AwakeAll(child.gameObject);
		}

		internal static void SetInScene(GameObject go, bool inScene)
		{
			if (go.inScene == inScene) return;
			go.inScene = inScene;
			if (inScene) objects.Add(go);
			else objects.Remove(go);
			foreach (Transform child in go.transform.children) SetInScene(child.gameObject, inScene);
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame()
		{
			// Each frame advances time by a fixed step of 1/targetFrameRate seconds, or 1/60 when
			// no rate is set, scaled by timeScale. Unity uses the real time between frames
			// instead.
			float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Time.deltaTime = dt * Time.timeScale;
			Time.elapsed += Time.deltaTime;
			Time.frameCount++;

			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && Runs(mb)) {
					mb.started = true;
					Call(mb, "Start", null);
				}
			// FixedUpdate runs exactly once per frame in this stub and is skipped while timeScale
			// is 0. Unity runs it on its own fixed timestep, which can mean zero or several calls
			// in one frame.
			if (Time.timeScale > 0) {
				foreach (MonoBehaviour mb in Behaviours())
					if (mb.started && Runs(mb)) Call(mb, "FixedUpdate", null);
				Physics.Step(Time.deltaTime);
			}
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && Runs(mb)) Call(mb, "Update", null);

			foreach (Coroutine c in coroutines.ToArray())
				if (coroutines.Contains(c) && Due(c)) Advance(c);

			foreach (Invocation i in invokes.ToArray()) {
				if (i.owner == null) { invokes.Remove(i); continue; }
				if (Time.elapsed < i.at - 1e-6) continue;
				i.at += i.repeat;
				Call(i.owner, i.method, null);
			}

			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();

			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour mb)
		{
			return mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static bool Due(Coroutine c)
		{
			if (c.owner == null || !c.owner.gameObject.activeInHierarchy) {
				coroutines.Remove(c);
				return false;
			}
			if (c.waiting is Coroutine) return !coroutines.Contains((Coroutine)c.waiting);
			return Time.frameCount > c.frame && Time.elapsed >= c.resumeAt - 1e-6;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				coroutines.Remove(c);
				Debug.LogError(Unwrap(e).ToString());
				return;
			}
			if (!more) {
				coroutines.Remove(c);
				return;
			}
			// Any yielded value other than a WaitForSeconds, a Coroutine or an IEnumerator resumes
			// on the next frame in this stub. That includes WaitForEndOfFrame, which Unity resumes
			// later in the same frame.
			c.waiting = c.routine.Current;
			WaitForSeconds wait = c.waiting as WaitForSeconds;
			c.frame = Time.frameCount;
			c.resumeAt = Time.elapsed + (wait != null ? wait.seconds : 0);
			if (c.waiting is IEnumerator) c.waiting = StartCoroutine(c.owner, (IEnumerator)c.waiting);
		}

		static void DestroyNow(Object o)
		{
			// Objects that Reset or LoadLevel destroy through this method get no OnDisable or
			// OnDestroy message in this stub. Unity sends both.
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components) c.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			} else if (o is Component) {
				((Component)o).gameObject.components.Remove((Component)o);
			}
			o.destroyed = true;
		}

		/// <summary>Calls a method by name on every behaviour of the object; returns how many had it.</summary>
		internal static int Send(GameObject go, string method, object value)
		{
			int receivers = 0;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Call((MonoBehaviour)c, method, value)) receivers++;
			return receivers;
		}

		static bool Call(MonoBehaviour mb, string method, object value)
		{
			MethodInfo m = Find(mb.GetType(), method);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			try {
				object result = m.Invoke(mb, args);
				if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
			} catch (TargetInvocationException e) {
				Debug.LogError(Unwrap(e).ToString());
			}
			return true;
		}

		static Exception Unwrap(Exception e)
		{
			return e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
		}

		static MethodInfo Find(Type type, string method)
		{
			string key = type.FullName + "." + method;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == method && m.GetParameters().Length <= 1) { found = m; break; }
			methods[key] = found;
			return found;
		}

		/// <summary>Instantiate: copies the object with its children and components, references inside the copy pointing at the copy.</summary>
		internal static Object Copy(Object original, Action<Transform> place)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasLoading = loading;
			loading = true;
			GameObject copy = CopyTree(source, null, map);
			foreach (Object o in map.Values)
				if (o is Component) Remap((Component)o, map);
			foreach (Object o in map.Values)
				if (o is Component) ((Component)o).Copied();
			if (place != null) place(copy.transform);
			copy.name = source.name + "(Clone)";
			loading = wasLoading;
			AwakeAll(copy);
			if (!loading) WakePending();
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, true);
			go.tag = source.tag;
			go.SetActiveSilently(source.activeSelf);
			map[source] = go;
			go.components.Clear();
			foreach (Component c in source.components) {
				Component clone = (Component)c.CloneShallow();
				clone.gameObject = go;
				go.components.Add(clone);
				map[c] = clone;
				if (clone is Behaviour) ((Behaviour)clone).awoken = false;
				if (clone is MonoBehaviour) ((MonoBehaviour)clone).started = false;
			}
			go.SetTransform((Transform)map[source.transform]);
			go.transform.SetParentRaw(parent);
			if (parent == null) {
				go.transform.localPosition = source.transform.position;
				go.transform.localRotation = source.transform.rotation;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(c);
					Object mapped;
					// Only fields holding an Object, or an array of them, are redirected to the
					// copy. References inside a List still point at the original, whereas Unity
					// also remaps references in serialized lists.
					if (value is Object && map.TryGetValue((Object)value, out mapped)) f.SetValue(c, mapped);
					else if (value is Array) {
						Array array = (Array)((Array)value).Clone();
						for (int i = 0; i < array.Length; i++)
							if (array.GetValue(i) is Object && map.TryGetValue((Object)array.GetValue(i), out mapped)) array.SetValue(mapped, i);
						f.SetValue(c, array);
					}
				}
		}
	}
}
