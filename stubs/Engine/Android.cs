// Stand-in for Unity's engine (AndroidJavaProxy / AndroidJavaObject: the Java side is played by managed objects), not the real one.
using System;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>A C# object that Java calls back by method name; javaInterface names the Java interface it implements.</summary>
	public class AndroidJavaProxy
	{
		public readonly string javaInterfaceName;
		public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }
	}

	/// <summary>Wraps the managed object that plays a Java object; Call invokes its public method of that name.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly object m_target;
		bool m_disposed;

		public AndroidJavaObject(object target) { m_target = target; }


		/// <summary>The result converted to T; a non-primitive, non-string result is wrapped when T is AndroidJavaObject.</summary>
		public T Call<T>(string methodName, params object[] args)
		{
			object r = Invoke(methodName, args);
			if (r == null) return default;
			if (typeof(T) == typeof(AndroidJavaObject) && !(r is AndroidJavaObject)) return (T)(object)new AndroidJavaObject(r);
			if (r is T t) return t;
			return (T)Convert.ChangeType(r, typeof(T));
		}

		object Invoke(string methodName, object[] args)
		{
			if (m_disposed) throw new ObjectDisposedException("AndroidJavaObject");
			args = args ?? Array.Empty<object>();
			foreach (MethodInfo m in m_target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				if (m.Name != methodName || m.GetParameters().Length != args.Length) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] conv = new object[args.Length];
				bool ok = true;
				for (int i = 0; i < args.Length && ok; i++)
				{
					object a = args[i] is AndroidJavaObject j && !ps[i].ParameterType.IsInstanceOfType(j) ? j.m_target : args[i];
					if (a == null || ps[i].ParameterType.IsInstanceOfType(a)) conv[i] = a;
					else if (a is IConvertible && ps[i].ParameterType.IsPrimitive) conv[i] = Convert.ChangeType(a, ps[i].ParameterType);
					else ok = false;
				}
				if (!ok) continue;
				try { return m.Invoke(m_target, conv); }
				catch (TargetInvocationException e) { throw e.InnerException ?? e; }
			}
			throw new MissingMethodException(m_target.GetType().Name, methodName);
		}

		public void Dispose() { m_disposed = true; }
	}
}
