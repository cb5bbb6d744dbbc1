// Stand-in for Unity's engine (physics as spheres: colliders, Rigidbody, trigger/collision messages, queries), not the real one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_enabled = true;
		public bool isTrigger;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		internal Rigidbody attachedRigidbody => m_gameObject.GetComponentInParent<Rigidbody>();

		internal virtual float LocalRadius => 0.5f;
		/// <summary>The sphere physics uses: radius * largest lossy scale, centred on the object.</summary>
		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return LocalRadius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
		internal Vector3 WorldCenter => transform.position;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float LocalRadius => radius;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// A capsule is only a sphere of this radius here. The height and direction that Unity's
		/// CapsuleCollider uses play no part.
		/// </summary>
		internal override float LocalRadius => radius;
	}

	public class Collision
	{
		internal Collision(Collider other) { collider = other; }
		public Collider collider { get; }
		public GameObject gameObject => collider.gameObject;
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126,
	}

	public enum ForceMode { Force = 0 }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		[NonSerialized] public Vector3 velocity;

		/// <summary>velocity += force / mass * fixedDeltaTime (one physics step of the force); nothing for a kinematic body.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			velocity += force / (mass > 0f ? mass : 1f) * Time.fixedDeltaTime;
		}

		internal void Move(float dt)
		{
			if (isKinematic) return;
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
			// Only velocity and drag move the body. Unlike Unity, useGravity adds no gravity, and
			// overlapping non-trigger bodies are not pushed apart.
			if (velocity.sqrMagnitude == 0f) return;
			transform.position += velocity * dt;
			velocity *= Math.Max(0f, 1f - drag * dt);
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public static class Physics
	{
		/// <summary>Overlapping pairs seen last frame (by collider), and whether the pair was a trigger pair.</summary>
		static readonly Dictionary<(Collider, Collider), bool> s_pairs = new Dictionary<(Collider, Collider), bool>();

		static List<Collider> LiveColliders()
		{
			var list = new List<Collider>();
			foreach (Component c in Engine.s_components)
				if (c is Collider col && col.enabled && c.IsLive) list.Add(col);
			return list;
		}

		/// <summary>Moves the bodies, then sends trigger/collision messages for the pairs that overlap.</summary>
		internal static void RunAll(float dt)
		{
			foreach (Component c in Engine.s_components.ToArray())
				if (c is Rigidbody rb && c.IsLive) rb.Move(dt);

			List<Collider> cols = LiveColliders();
			int n = cols.Count;
			var rbs = new Rigidbody[n];
			var centers = new Vector3[n];
			var radii = new float[n];
			for (int i = 0; i < n; i++)
			{
				rbs[i] = cols[i].attachedRigidbody;
				centers[i] = cols[i].WorldCenter;
				radii[i] = cols[i].WorldRadius;
			}
			var now = new Dictionary<(Collider, Collider), bool>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Collider a = cols[i], b = cols[j];
					if ((object)a.gameObject == b.gameObject) continue;
					if (rbs[i] != null && (object)rbs[i] == rbs[j]) continue;
					float r = radii[i] + radii[j];
					// Unlike Unity, where trigger and collision messages need a Rigidbody on at
					// least one side, any two overlapping live colliders on different bodies form
					// a pair here.
					if ((centers[i] - centers[j]).sqrMagnitude <= r * r) now[(a, b)] = a.isTrigger || b.isTrigger;
				}

			foreach (var kv in now)
			{
				(Collider a, Collider b) = kv.Key;
				if (!a.IsLive || !b.IsLive || !a.enabled || !b.enabled) continue;
				bool was = s_pairs.ContainsKey(kv.Key);
				if (kv.Value) Send(a, b, was ? "OnTriggerStay" : "OnTriggerEnter", false);
				else if (!was) Send(a, b, "OnCollisionEnter", true);
				else Send(a, b, "OnCollisionStay", true);
			}
			foreach (var kv in s_pairs)
			{
				if (now.ContainsKey(kv.Key)) continue;
				(Collider a, Collider b) = kv.Key;
				// Like Unity: a collider that was disabled, deactivated or destroyed gets no exit.
				if (!a.IsLive || !b.IsLive || !a.enabled || !b.enabled) continue;
				Send(a, b, kv.Value ? "OnTriggerExit" : "OnCollisionExit", !kv.Value);
			}
			s_pairs.Clear();
			foreach (var kv in now) s_pairs[kv.Key] = kv.Value;
		}

		static void Send(Collider a, Collider b, string message, bool collision)
		{
			if (a.IsLive) Engine.Deliver(a.gameObject, message, collision ? new Collision(b) : b);
			if (b.IsLive) Engine.Deliver(b.gameObject, message, collision ? new Collision(a) : a);
		}

		internal static void Reset() => s_pairs.Clear();

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var list = new List<Collider>();
			foreach (Collider c in LiveColliders())
			{
				float r = radius + c.WorldRadius;
				if ((c.WorldCenter - position).sqrMagnitude <= r * r) list.Add(c);
			}
			return list.ToArray();
		}

		/// <summary>Every sphere the ray enters within maxDistance (a ray starting inside a sphere does not hit it).</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
		{
			var list = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0f) return list.ToArray();
			foreach (Collider c in LiveColliders())
			{
				Vector3 oc = origin - c.WorldCenter;
				float r = c.WorldRadius;
				float cc = oc.sqrMagnitude - r * r;
				if (cc <= 0f) continue;
				float bq = Vector3.Dot(oc, d);
				float disc = bq * bq - cc;
				if (disc < 0f) continue;
				float t = -bq - (float)Math.Sqrt(disc);
				if (t < 0f || t > maxDistance) continue;
				list.Add(new RaycastHit { collider = c });
			}
			return list.ToArray();
		}
	}
}
