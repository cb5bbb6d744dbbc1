// Stand-in for Unity's engine (Object, GameObject, Component, Behaviour, MonoBehaviour), not the real one.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	/// <summary>Base of everything the engine owns. A destroyed Object compares equal to null.</summary>
	public class Object
	{
		static int s_nextId;
		[NonSerialized] internal int m_instanceId = ++s_nextId;
		[NonSerialized] internal bool m_destroyed;
		[NonSerialized] string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value ?? ""; } }

		internal static bool IsNull(Object o) => o is null || o.m_destroyed;

		public static implicit operator bool(Object o) => !IsNull(o);
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o)
		{
			if (o is Object ob) return this == ob;
			return o == null && IsNull(this);
		}
		public override int GetHashCode() => m_instanceId;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, position, rotation);

		/// <summary>Destroyed at the end of the frame (or the first frame end at least t seconds later).</summary>
		public static void Destroy(Object obj, float t = 0f) => Engine.ScheduleDestroy(obj, t);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsNull(go)) return;
			if (go.m_transform.m_parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_dontDestroy = true;
		}

		/// <summary>The first live component of that type on an active object (creation order).</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (Component c in Engine.s_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c) && c.m_gameObject.activeInHierarchy) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}

	public sealed class GameObject : Object
	{
		internal Transform m_transform;
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_isTemplate;
		internal bool m_dontDestroy;
		internal bool m_destroying;
		string m_tag = "Untagged";

		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool template)
		{
			this.name = name;
			m_isTemplate = template;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!template)
			{
				Engine.s_objects.Add(this);
				Engine.s_components.Add(m_transform);
			}
		}

		public Transform transform => m_transform;
		/// <summary>
		/// Any string is accepted here, and null becomes "Untagged". Unity throws when assigning a
		/// tag that is not defined in its tag list, and its CompareTag reports an undefined tag,
		/// which this plain string comparison does not.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		public bool CompareTag(string tag) => m_tag == tag;
		public bool activeSelf => m_activeSelf;
		public bool activeInHierarchy => !m_destroyed && !m_isTemplate && m_activeSelf
			&& (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			bool now = activeInHierarchy;
			if (was != now) Engine.Propagate(this, now);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_transform;
			Component c = Engine.CreateComponent(this, type);
			Serialization.FillNulls(c);
			if (activeInHierarchy) Engine.Activate(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T t) return t;
			return default;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (includeInactive || activeInHierarchy)
			{
				T own = GetComponent<T>();
				if (own != null) return own;
			}
			foreach (Transform ch in m_transform.m_children)
			{
				if (ch.m_gameObject.m_destroyed) continue;
				T found = ch.m_gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}
		void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy)
				foreach (Component c in m_components)
					if (!c.m_destroyed && c is T t) list.Add(t);
			foreach (Transform ch in m_transform.m_children)
				if (!ch.m_gameObject.m_destroyed) ch.m_gameObject.CollectInChildren(list, includeInactive);
		}
		internal T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				T c = t.m_gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = activeInHierarchy && Engine.Deliver(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = Broadcast(this, methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			if (!go.activeInHierarchy) return false;
			bool received = Engine.Deliver(go, methodName, parameter);
			foreach (Transform ch in go.m_transform.m_children.ToArray())
				received |= Broadcast(ch.m_gameObject, methodName, parameter);
			return received;
		}

		/// <summary>An active object by name.</summary>
		public static GameObject Find(string name)
		{
			// Only an exact name match is found here. Unity's GameObject.Find also accepts a path
			// such as "Parent/Child" to walk the hierarchy.
			foreach (GameObject go in Engine.s_objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws an
			// exception for an undefined tag.
			foreach (GameObject go in Engine.s_objects)
				if (go.m_tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws an exception for an undefined tag.
			var list = new List<GameObject>();
			foreach (GameObject go in Engine.s_objects)
				if (go.m_tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_gameObject;
		[NonSerialized] internal bool m_awoken;
		[NonSerialized] internal bool m_started;

		public GameObject gameObject => m_gameObject;
		public Transform transform => m_gameObject?.m_transform;
		public override string name
		{
			get { return m_gameObject != null ? m_gameObject.name : base.name; }
			set { if (m_gameObject != null) m_gameObject.name = value; else base.name = value; }
		}
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool CompareTag(string tag) => m_gameObject.CompareTag(tag);

		public T GetComponent<T>() => m_gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName) => m_gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => m_gameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => m_gameObject.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => m_gameObject.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => m_gameObject.BroadcastMessage(methodName, parameter, options);

		/// <summary>Live, on an active object.</summary>
		internal bool IsLive => !m_destroyed && m_gameObject != null && m_gameObject.activeInHierarchy;
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_awoken && !m_destroyed && m_gameObject != null && m_gameObject.activeInHierarchy)
					Engine.CallLifecycle(this, value ? "OnEnable" : "OnDisable");
				OnEnabledChanged();
			}
		}
		internal virtual void OnEnabledChanged() { }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.CancelInvokes(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName)
		{
			System.Reflection.MethodInfo m = Engine.FindLifecycle(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.m_methodName == methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal string m_methodName;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal double m_waitUntil;
		internal bool m_endOfFrame;
		internal int m_lastFrame;
		internal bool m_done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
