// Stand-in for Unity's engine (UnityEngine.AI.NavMeshAgent: straight-line moves on the ground plane), not the real one.
using System;

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		[NonSerialized] Vector3 m_destination;
		[NonSerialized] bool m_hasPath;

		/// <summary>Distance left on the ground plane (0 with no path).</summary>
		public float remainingDistance
		{
			get
			{
				if (!m_hasPath) return 0f;
				Vector3 d = m_destination - transform.position;
				d.y = 0f;
				return d.magnitude;
			}
		}

		public bool SetDestination(Vector3 target)
		{
			if (!enabled || !IsLive)
			{
				Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
				return false;
			}
			m_destination = target;
			m_hasPath = true;
			return true;
		}

		internal override void OnEnabledChanged() { if (!enabled) m_hasPath = false; }

		internal static void RunAll(float dt)
		{
			foreach (Component c in Engine.s_components.ToArray())
				if (c is NavMeshAgent a && a.enabled && c.IsLive) a.Move(dt);
		}

		/// <summary>
		/// This stub moves in a straight line at full speed, keeps the current height and turns at
		/// once; Unity's agent follows a NavMesh path with acceleration and angular speed.
		/// </summary>
		void Move(float dt)
		{
			if (!m_hasPath) return;
			Transform t = transform;
			Vector3 pos = t.position;
			Vector3 d = m_destination - pos;
			d.y = 0f;
			float dist = d.magnitude;
			if (dist <= 1e-4f) return;
			float step = Math.Min(speed * dt, dist);
			Vector3 dir = d / dist;
			t.position = pos + dir * step;
			t.rotation = Quaternion.LookRotation(dir);
		}
	}
}
