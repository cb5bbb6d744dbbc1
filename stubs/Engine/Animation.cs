// Stand-in for Unity's engine (Animator: bool parameters and clips that send their animation events), not the real one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A clip plays while its bool parameter is true; every 0.5 s / speed it sends its events, in order, as
	/// SendMessage(DontRequireReceiver) to its object. Clips come from the prefab key "clips": {name: [events]}.
	/// </summary>
	public class Animator : Behaviour
	{
		public Dictionary<string, string[]> clips = new Dictionary<string, string[]>();
		public float speed = 1f;
		[NonSerialized] readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
		[NonSerialized] readonly Dictionary<string, float> m_timers = new Dictionary<string, float>();

		/// <summary>Host-facing (scenes built in code): the clip with that name sends these events.</summary>
		public void AddClip(string name, params string[] events) { clips[name] = events ?? new string[0]; }

		public void SetBool(string name, bool value) { m_bools[name] = value; }
		public bool GetBool(string name) => m_bools.TryGetValue(name, out bool v) && v;

		internal static void RunAll(float dt)
		{
			foreach (Component c in Engine.s_components.ToArray())
				if (c is Animator a && a.enabled && c.IsLive) a.Run(dt);
		}

		void Run(float dt)
		{
			foreach (KeyValuePair<string, string[]> clip in new List<KeyValuePair<string, string[]>>(clips))
			{
				if (!GetBool(clip.Key)) { m_timers.Remove(clip.Key); continue; }
				m_timers.TryGetValue(clip.Key, out float t);
				t += dt * speed;
				int cycles = 0;
				while (t >= 0.5f - 1e-5f && cycles < 8)
				{
					t -= 0.5f;
					cycles++;
					foreach (string ev in clip.Value ?? Array.Empty<string>())
					{
						if (!IsLive) return;
						gameObject.SendMessage(ev, SendMessageOptions.DontRequireReceiver);
					}
				}
				m_timers[clip.Key] = Math.Max(0f, t);
			}
		}
	}
}
