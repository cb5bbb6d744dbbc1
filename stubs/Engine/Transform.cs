// Stand-in for Unity's engine (Transform: a TRS hierarchy), not the real one.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component
	{
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = Quaternion.Normalized(value); } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { value = Quaternion.Normalized(value); m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>Product of the local scales up the hierarchy (rotation ignored).</summary>
		public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			return m_parent == null ? q : m_parent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			Vector3 r = Quaternion.Inverse(m_localRotation) * (q - m_localPosition);
			return new Vector3(Div(r.x, m_localScale.x), Div(r.y, m_localScale.y), Div(r.z, m_localScale.z));
		}
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		/// <summary>
		/// root is private in this stub, unlike Unity, where Transform.root is public.
		/// </summary>
		Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount => m_children.Count;
		public Transform GetChild(int index) => m_children[index];

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (IsNull(p)) p = null;
			if (p == m_parent && (object)p == m_parent) return;
			for (Transform t = p; t != null; t = t.m_parent)
				if ((object)t == this) { Debug.LogError("Cannot make a Transform a child of itself or its children."); return; }
			GameObject go = m_gameObject;
			bool wasActive = go.activeInHierarchy;
			bool ddol = root.m_gameObject.m_dontDestroy;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			m_parent?.m_children.Remove(this);
			m_parent = p;
			p?.m_children.Add(this);
			go.m_dontDestroy = p == null && ddol;
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			bool nowActive = go.activeInHierarchy;
			if (wasActive != nowActive) Engine.Propagate(go, nowActive);
		}

		/// <summary>A descendant by path "A/B" (inactive ones too), or null.</summary>
		public Transform Find(string n)
		{
			Transform cur = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform ch in cur.m_children)
					if (!ch.m_destroyed && ch.name == part) { next = ch; break; }
				if (next == null) return null;
				cur = next;
			}
			return cur;
		}

		public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public void Translate(Vector3 translation) => Translate(translation, Space.Self);
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);
			if (relativeTo == Space.Self) localRotation = m_localRotation * q;
			else rotation = q * rotation;
		}

	}
}
