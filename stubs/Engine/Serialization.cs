// Stand-in for Unity's engine (the serializer: Instantiate's field copy and never-null serialized fields), not the real one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>Which fields Unity serializes, and copies of their values.</summary>
	internal static class Serialization
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly s_engine = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.</summary>
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return IsSerializableType(f.FieldType);
		}

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
			return IsElementType(t);
		}

		static bool IsElementType(Type t)
		{
			if (t.IsPrimitive || t == typeof(string) || t.IsEnum) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(UnityEventBase).IsAssignableFrom(t)) return true;
			if (t.Assembly == s_engine && t.IsValueType) return true;
			return IsCustomSerializable(t);
		}

		internal static bool IsCustomSerializable(Type t)
		{
			if (t.IsArray || t.IsAbstract || t.IsInterface || t.IsPrimitive || t.IsEnum || t.IsPointer) return false;
			if (typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t)) return false;
			if (t.Assembly == typeof(object).Assembly || t.Assembly == s_engine) return false;
			if (t.IsGenericTypeDefinition) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		/// <summary>The fields a clone copies, from the type up to Component: every field of engine types, serialized fields of others.</summary>
		internal static FieldInfo[] CopiedFields(Type type)
		{
			if (s_fields.TryGetValue(type, out FieldInfo[] fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type k = type; k != null && k != typeof(Component) && k != typeof(Object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Declared))
				{
					if (f.IsStatic || f.IsLiteral) continue;
					if (k.Assembly == s_engine ? !f.IsNotSerialized && !f.IsInitOnly : IsSerialized(f)) list.Add(f);
				}
			fs = list.ToArray();
			s_fields[type] = fs;
			return fs;
		}

		/// <summary>Serialized reference fields that are still null get "", empty arrays/lists, new [Serializable] objects.</summary>
		internal static void FillNulls(object target, int depth = 0)
		{
			if (depth > 7) return;
			for (Type k = target.GetType(); k != null && k.Assembly != s_engine && k != typeof(object); k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(Declared))
				{
					if (!IsSerialized(f)) continue;
					Type ft = f.FieldType;
					object v = f.GetValue(target);
					if (v == null)
					{
						object nv = NewEmpty(ft, depth);
						if (nv != null) f.SetValue(target, nv);
					}
					else if (ft.IsValueType && IsCustomSerializable(ft))
					{
						FillNulls(v, depth + 1);
						f.SetValue(target, v);
					}
				}
		}

		internal static object NewEmpty(Type ft, int depth)
		{
			if (ft == typeof(string)) return "";
			if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
			if (typeof(UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) return Activator.CreateInstance(ft);
			if (!ft.IsValueType && IsCustomSerializable(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object o = Activator.CreateInstance(ft, true);
				FillNulls(o, depth + 1);
				return o;
			}
			return null;
		}

		/// <summary>A copy of a serialized value: engine Objects remapped through map, collections and [Serializable] data copied.</summary>
		internal static object Copy(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map != null && map.TryGetValue(o, out Object clone) ? clone : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (v is UnityEventBase) return Activator.CreateInstance(t);
			if (v is Array a)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) r.Add(Copy(e, map));
				return r;
			}
			if (IsCustomSerializable(t))
			{
				object r = t.IsValueType ? v : Activator.CreateInstance(t, true);
				for (Type k = t; k != null && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
					foreach (FieldInfo f in k.GetFields(Declared))
						if (IsSerialized(f)) f.SetValue(r, Copy(f.GetValue(v), map));
				return r;
			}
			return v;
		}
	}

	/// <summary>Object.Instantiate: clones a hierarchy and its serialized fields, remapping inner references.</summary>
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				// This copies every non-readonly instance field, private ones without
				// [SerializeField] included, unlike Unity, which copies only serialized fields.
				foreach (FieldInfo f in original.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(copy, Serialization.Copy(f.GetValue(original), null));
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component src, Component dst)>();
			GameObject root = CloneObject(srcRoot, map, pairs);
			root.name = srcRoot.name + "(Clone)";

			Transform rt = root.m_transform;
			if (position.HasValue)
			{
				rt.position = position.Value;
				rt.rotation = rotation.Value;
			}
			else
			{
				rt.position = srcRoot.m_transform.position;
				rt.rotation = srcRoot.m_transform.rotation;
			}

			foreach ((Component src, Component dst) in pairs)
			{
				foreach (FieldInfo f in Serialization.CopiedFields(src.GetType()))
					f.SetValue(dst, Serialization.Copy(f.GetValue(src), map));
				Serialization.FillNulls(dst);
			}

			if (root.activeInHierarchy) Engine.Propagate(root, true);
			return map[original];
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.m_activeSelf = src.m_activeSelf;
			map[src] = go;
			Transform st = src.m_transform, dt = go.m_transform;
			map[st] = dt;
			dt.m_localPosition = st.m_localPosition;
			dt.m_localRotation = st.m_localRotation;
			dt.m_localScale = st.m_localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component nc = Engine.CreateComponent(go, c.GetType());
				map[c] = nc;
				pairs.Add((c, nc));
			}
			foreach (Transform ch in st.m_children)
			{
				if (ch.m_destroyed) continue;
				GameObject child = CloneObject(ch.m_gameObject, map, pairs);
				child.m_transform.m_parent = dt;
				dt.m_children.Add(child.m_transform);
			}
			return go;
		}
	}
}
