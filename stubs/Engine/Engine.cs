// Stand-in for Unity's engine (the frame loop, lifecycle, messages, invokes, coroutines, Time, Debug, Input), not the real one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>The host's handle on the engine: one Step per frame, Reset between tests.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<Component> s_components = new List<Component>();
		static readonly List<(Object obj, double time)> s_destroyQueue = new List<(Object, double)>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> s_lifecycle = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_messages = new Dictionary<(Type, string), MethodInfo[]>();

		sealed class InvokeEntry
		{
			public MonoBehaviour owner; public string method; public double time; public float rate; public bool dead;
		}

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt)
		{
			Time.deltaTime = dt;
			Time.s_time += dt;
			Time.frameCount++;

			foreach (Component c in s_components.ToArray())
			{
				if (c.m_started || !(c is MonoBehaviour mb) || !c.m_awoken || !mb.enabled || !c.IsLive) continue;
				c.m_started = true;
				CallLifecycle(c, "Start");
			}
			RunUpdate("Update");
			RunCoroutines(false);
			RunInvokes();
			Animator.RunAll(dt);
			AI.NavMeshAgent.RunAll(dt);
			// Physics runs once per Step, after Update, with the frame's dt; Unity runs physics in
			// fixed steps before Update.
			Physics.RunAll(dt);
			RunUpdate("LateUpdate");
			RunCoroutines(true);
			ProcessDestroys();
			SceneManager.ProcessPending();
			Cleanup();
		}

		/// <summary>Destroys every object now, clears timers, Time.time = 0, active scene "".</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyGameObject(go);
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed) DestroyGameObject(go);
			s_objects.Clear();
			s_components.Clear();
			s_destroyQueue.Clear();
			s_invokes.Clear();
			s_coroutines.Clear();
			Time.s_time = 0;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			Input.mousePosition = Vector3.zero;
			CnControls.CnInputManager.Reset();
			EventSystems.EventSystem.pointerOverGameObject = false;
			Physics.Reset();
			Resources.ClearCache();
			SceneManager.ResetState();
		}

		static void RunUpdate(string method)
		{
			foreach (Component c in s_components.ToArray())
				if (c.m_started && c is MonoBehaviour mb && mb.enabled && c.IsLive) CallLifecycle(c, method);
		}

		static void Cleanup()
		{
			s_objects.RemoveAll(g => g.m_destroyed);
			s_components.RemoveAll(c => c.m_destroyed);
			s_coroutines.RemoveAll(c => c.m_done);
			s_invokes.RemoveAll(e => e.dead);
		}

		// ---------------------------------------------------------------- components & lifecycle

		internal static Component CreateComponent(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = go;
			go.m_components.Add(c);
			if (!go.m_isTemplate) s_components.Add(c);
			return c;
		}

		/// <summary>The component's object became active (or it was added to an active one): Awake once, then OnEnable.</summary>
		internal static void Activate(Component c)
		{
			if (c.m_destroyed) return;
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				CallLifecycle(c, "Awake");
			}
			if (c is Behaviour b && b.enabled && c.IsLive) CallLifecycle(c, "OnEnable");
		}

		internal static void Propagate(GameObject go, bool active)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (c.m_destroyed) continue;
				if (active)
				{
					if (!go.activeInHierarchy) return;
					Activate(c);
				}
				else
				{
					if (c is Behaviour b && b.enabled && c.m_awoken) CallLifecycle(c, "OnDisable");
					if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
				}
			}
			foreach (Transform ch in go.m_transform.m_children.ToArray())
				if (ch.m_gameObject.m_activeSelf && !ch.m_gameObject.m_destroyed) Propagate(ch.m_gameObject, active);
		}

		/// <summary>A parameterless method of that name on the most derived type that has one (any access).</summary>
		internal static MethodInfo FindLifecycle(Type t, string name)
		{
			if (s_lifecycle.TryGetValue((t, name), out MethodInfo found)) return found;
			for (Type k = t; k != null && k.Assembly != typeof(Engine).Assembly; k = k.BaseType)
			{
				found = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (found != null) break;
			}
			s_lifecycle[(t, name)] = found;
			return found;
		}

		internal static void CallLifecycle(Component c, string name)
		{
			MethodInfo m = FindLifecycle(c.GetType(), name);
			if (m == null) return;
			object r = SafeInvoke(m, c, null);
			if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, null);
		}

		internal static object SafeInvoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		/// <summary>Calls methodName (0 or 1 parameter, any access) on every MonoBehaviour of go. True if one had it.</summary>
		internal static bool Deliver(GameObject go, string methodName, object value)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c.m_destroyed || !(c is MonoBehaviour)) continue;
				MethodInfo[] ms = FindMessage(c.GetType(), methodName);
				if (ms.Length == 0) continue;
				MethodInfo pick = null; object[] args = null;
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)) { pick = m; args = new[] { value }; break; }
				}
				if (pick == null)
					foreach (MethodInfo m in ms)
						if (m.GetParameters().Length == 0) { pick = m; break; }
				if (pick == null && value == null)
				{
					pick = ms[0];
					Type pt = pick.GetParameters()[0].ParameterType;
					args = new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
				}
				if (pick == null)
				{
					Debug.LogError("Failed to call function " + methodName + " of class " + c.GetType().Name
						+ ". Calling function " + methodName + " with argument of type " + value.GetType().Name + " that does not match its parameter.");
					continue;
				}
				received = true;
				SafeInvoke(pick, c, args);
			}
			return received;
		}

		static MethodInfo[] FindMessage(Type t, string name)
		{
			if (s_messages.TryGetValue((t, name), out MethodInfo[] found)) return found;
			found = Array.Empty<MethodInfo>();
			for (Type k = t; k != null && k.Assembly != typeof(Engine).Assembly; k = k.BaseType)
			{
				var list = new List<MethodInfo>();
				foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			s_messages[(t, name)] = found;
			return found;
		}

		// ---------------------------------------------------------------- destroy

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (Object.IsNull(obj)) return;
			s_destroyQueue.Add((obj, Time.s_time + t));
		}

		internal static void ProcessDestroys()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				var due = new List<Object>();
				for (int i = s_destroyQueue.Count - 1; i >= 0; i--)
					if (s_destroyQueue[i].time <= Time.s_time + 1e-5)
					{
						due.Insert(0, s_destroyQueue[i].obj);
						s_destroyQueue.RemoveAt(i);
					}
				if (due.Count == 0) return;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			if (o is GameObject go) DestroyGameObject(go);
			else if (o is Transform t) Debug.LogError("Destroying the transform component is not allowed: " + t.name);
			else if (o is Component c) DestroyComponent(c);
			else o.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is Behaviour b && b.enabled && c.m_awoken && c.IsLive) CallLifecycle(c, "OnDisable");
			if (c.m_awoken) CallLifecycle(c, "OnDestroy");
			Forget(c);
			c.m_gameObject.m_components.Remove(c);
			c.m_destroyed = true;
		}

		internal static void DestroyGameObject(GameObject go)
		{
			if (go.m_destroyed || go.m_destroying) return;
			var all = new List<GameObject>();
			Collect(go, all);
			foreach (GameObject g in all) g.m_destroying = true;
			foreach (GameObject g in all)
				if (g.activeInHierarchy)
					foreach (Component c in g.m_components.ToArray())
						if (!c.m_destroyed && c is Behaviour b && b.enabled && c.m_awoken) CallLifecycle(c, "OnDisable");
			foreach (GameObject g in all)
				foreach (Component c in g.m_components.ToArray())
					if (!c.m_destroyed && c.m_awoken) CallLifecycle(c, "OnDestroy");
			go.m_transform.m_parent?.m_children.Remove(go.m_transform);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_components)
				{
					Forget(c);
					c.m_destroyed = true;
				}
				g.m_destroyed = true;
			}
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform ch in go.m_transform.m_children) Collect(ch.m_gameObject, all);
		}

		static void Forget(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			StopCoroutines(mb, co => true);
			CancelInvokes(mb, null);
		}

		// ---------------------------------------------------------------- invokes

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.s_time + time, rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in s_invokes)
				if ((object)e.owner == owner && (method == null || e.method == method)) e.dead = true;
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.dead) continue;
				if (e.owner.m_destroyed) { e.dead = true; continue; }
				if (e.time > Time.s_time + 1e-5) continue;
				if (e.rate > 0f) e.time += e.rate; else e.dead = true;
				MethodInfo m = FindLifecycle(e.owner.GetType(), e.method);
				if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				else SafeInvoke(m, e.owner, null);
			}
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_owner = owner, m_methodName = methodName };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in s_coroutines)
				if ((object)co.m_owner == owner && !co.m_done && which(co)) co.m_done = true;
		}

		static void Advance(Coroutine co)
		{
			co.m_lastFrame = Time.frameCount;
			co.m_endOfFrame = false;
			co.m_waitUntil = 0;
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.m_done = true; return; }
				if (co.m_done) return;
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { co.m_done = true; return; }
					continue;
				}
				switch (top.Current)
				{
					case WaitForSeconds w: co.m_waitUntil = Time.s_time + w.m_seconds; return;
					case WaitForEndOfFrame _: co.m_endOfFrame = true; return;
					case IEnumerator inner: co.m_stack.Push(inner); continue;
					default: return;
				}
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (!co.m_owner.IsLive) { co.m_done = true; continue; }
				if (endOfFrame)
				{
					if (co.m_endOfFrame) Advance(co);
					continue;
				}
				if (co.m_endOfFrame || co.m_lastFrame == Time.frameCount) continue;
				if (co.m_waitUntil > Time.s_time + 1e-5) continue;
				Advance(co);
			}
		}
	}

	/// <summary>
	/// This stub has no time scale: deltaTime is exactly the dt given to Engine.Step, and time is
	/// the sum of those dts.
	/// </summary>
	public static class Time
	{
		internal static double s_time;
		public static float time => (float)s_time;
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
	}

	/// <summary>
	/// Messages go to standard output, with a "Warning: " or "Error: " prefix; Unity sends them to
	/// its console and log, tagged with a log type.
	/// </summary>
	public static class Debug
	{
		static string Str(object m) => m == null ? "Null" : m.ToString();
		public static void Log(object message) => Console.Out.WriteLine(Str(message));
		public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + Str(message));
		public static void LogError(object message) => Console.Out.WriteLine("Error: " + Str(message));
		public static void LogException(Exception exception) => Console.Out.WriteLine("Error: " + exception);
	}

	public static class Input
	{
		/// <summary>Set by the host.</summary>
		public static Vector3 mousePosition { get; set; }

		/// <summary>The start has no keyboard: no key is ever down.</summary>
		public static bool GetKeyDown(KeyCode key) => false;
	}

	/// <summary>
	/// Only F3 is defined in this stub; Unity's KeyCode names every key.
	/// </summary>
	public enum KeyCode
	{
		F3 = 284,
	}
}
