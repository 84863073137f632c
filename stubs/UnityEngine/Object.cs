// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull == bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Returns the bare name; Unity's ToString adds the type in parentheses, such as Player
		/// (UnityEngine.GameObject).
		/// </summary>
		public override string ToString() { return name; }
		internal object CloneShallow() { return MemberwiseClone(); }

		public static Object Instantiate(Object original)
		{
			return Runtime.Copy(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Runtime.Copy(original, t => { t.position = position; t.rotation = rotation; });
		}

		public static void Destroy(Object obj)
		{
			if (obj != null) Runtime.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			go.transform.root.gameObject.keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])FindObjectsOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Runtime.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene = true, keep;
		bool active = true;
		/// <summary>
		/// This is a plain field that takes any string in this stub, while Unity's tag setter
		/// throws for a tag that is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			transform = new Transform();
			Attach(transform);
			if (inScene) Runtime.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		internal void SetTransform(Transform t) { transform = t; }
		internal void SetActiveSilently(bool value) { active = value; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Deactivating only clears the flag in this stub, while Unity also calls OnDisable on the
		/// active behaviours of the object and its children.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			if (value) Runtime.AwakeAll(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform) || type == typeof(RectTransform)) {
				// A RectTransform replaces the plain Transform that every object starts with.
				RectTransform rect = new RectTransform();
				rect.CopyFrom(transform);
				components[components.IndexOf(transform)] = rect;
				rect.gameObject = this;
				transform = rect;
				return rect;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Runtime.Created(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return GetComponentsIn<T>(this, false); }
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsIn<T>(this, true); }
		/// <summary>
		/// This walks every ancestor whether it is active or not, while Unity's default search
		/// leaves out components on inactive objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		static T[] GetComponentsIn<T>(GameObject go, bool children)
		{
			List<T> found = new List<T>();
			Collect(go, children, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool children, List<T> found)
		{
			foreach (Component c in go.components)
				if (c is T && !c.destroyed) found.Add((T)(object)c);
			if (children)
				foreach (Transform child in go.transform.children)
					if (child.gameObject.activeSelf && !child.destroyed) Collect(child.gameObject, true, found);
		}

		/// <summary>
		/// This matches the whole name only, while Unity's Find also reads a name containing a
		/// slash as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Runtime.objects)
				if (go.name == name && go.activeInHierarchy && !go.destroyed) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, and the first-match search above
		/// gives null, while Unity throws for an undefined tag in both.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Runtime.objects.FindAll(go => go.tag == tag && go.activeInHierarchy && !go.destroyed).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (Runtime.Send(this, methodName, value) == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }

		/// <summary>Called on the copy after Instantiate has pointed its references at the copy.</summary>
		internal virtual void Copied() { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field in this stub, so changing it calls no OnEnable or OnDisable,
		/// unlike Unity's enabled property.
		/// </summary>
		public bool enabled = true;
		internal bool awoken;

		/// <summary>What the engine itself does for the component when its object first wakes.</summary>
		internal virtual void Woken() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Runtime.StartCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Runtime.coroutines.RemoveAll(c => c.routine == routine);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Runtime.invokes.Add(new Runtime.Invocation { owner = this, method = methodName, at = Time.elapsed + time, repeat = repeatRate });
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waiting;
		internal double resumeAt;
		internal int frame;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName, int order) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
