// Stand-in for the EZ Pooling plug-in (EZ_Pooling.EZ_PoolManager), not the real one.
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling
{
	public static class EZ_PoolManager
	{
		/// <summary>Spawned instance -> the prefab it came from.</summary>
		static readonly Dictionary<Transform, Transform> s_prefabOf = new Dictionary<Transform, Transform>(System.Collections.Generic.ReferenceEqualityComparer.Instance);

		/// <summary>Reuses a despawned (inactive) instance of prefab or instantiates one, places and activates it, then sends OnSpawned.</summary>
		public static Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			Transform inst = null;
			foreach (var kv in new List<KeyValuePair<Transform, Transform>>(s_prefabOf))
			{
				if (kv.Key == null) { s_prefabOf.Remove(kv.Key); continue; }
				if ((object)kv.Value == prefab && !kv.Key.gameObject.activeSelf) { inst = kv.Key; break; }
			}
			if (inst == null)
			{
				inst = Object.Instantiate(prefab, pos, rot);
				s_prefabOf[inst] = prefab;
			}
			inst.position = pos;
			inst.rotation = rot;
			inst.gameObject.SetActive(true);
			inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		/// <summary>Sends OnDespawned and deactivates; an instance the pool did not spawn is just deactivated.</summary>
		public static void Despawn(Transform instance)
		{
			if (instance == null) return;
			if (s_prefabOf.ContainsKey(instance))
				instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
		}
	}
}
