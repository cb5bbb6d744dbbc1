// Stand-in for Unity's engine (rendering: Renderer, Material, MaterialPropertyBlock, Camera, AudioClip; they hold values and draw nothing), not the real one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public Material() { }
		public Material(string name) { this.name = name; }

		public void SetColor(string name, Color value) { m_colors[name] = value; }
		public void SetFloat(string name, float value) { m_floats[name] = value; }
	}

	public sealed class MaterialPropertyBlock
	{
		internal Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		internal Dictionary<string, float> m_floats = new Dictionary<string, float>();

		public void Clear() { m_colors.Clear(); m_floats.Clear(); }
		public void SetColor(string name, Color value) { m_colors[name] = value; }
		public Color GetColor(string name) => m_colors.TryGetValue(name, out Color c) ? c : new Color(0, 0, 0, 0);
		public void SetFloat(string name, float value) { m_floats[name] = value; }

		internal void CopyFrom(MaterialPropertyBlock o)
		{
			m_colors = new Dictionary<string, Color>(o.m_colors);
			m_floats = new Dictionary<string, float>(o.m_floats);
		}
	}

	public class Renderer : Component
	{
		bool m_enabled = true;
		public Material sharedMaterial;
		[NonSerialized] MaterialPropertyBlock m_block;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		/// <summary>Copies this renderer's block into properties (an empty block if none is set).</summary>
		public void GetPropertyBlock(MaterialPropertyBlock properties)
		{
			if (m_block == null) properties.Clear();
			else properties.CopyFrom(m_block);
		}

		/// <summary>Stores a copy of the block; null clears it.</summary>
		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			if (properties == null) { m_block = null; return; }
			m_block = new MaterialPropertyBlock();
			m_block.CopyFrom(properties);
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		/// <summary>
		/// Fixed at 16:9 unless assigned. Unity's camera derives its default aspect from the screen
		/// or target size.
		/// </summary>
		public float aspect = 16f / 9f;

		/// <summary>Plain perspective projection: (0,0) bottom-left, (1,1) top-right, z = depth along the camera's forward.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = local.z;
			if (Math.Abs(z) < 1e-6f) z = 1e-6f;
			float y = local.y / (z * tanHalf);
			float x = local.x / (z * tanHalf * aspect);
			return new Vector3(x * 0.5f + 0.5f, y * 0.5f + 0.5f, local.z);
		}
	}
}
