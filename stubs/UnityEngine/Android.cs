// Stand-in for the engine's bridge to Android Java (AndroidJavaClass, AndroidJavaObject): no Java here;
// each method call is printed as `[android] method(args)`.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// What the object stands for: a class name, or class.field for a static field read.
		internal readonly string javaName;

		internal AndroidJavaObject(string javaName)
		{
			this.javaName = javaName;
		}

		// A static field; an object field reads as an object standing for it, others as default.
		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(javaName + "." + fieldName);
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			string[] parts = new string[args == null ? 0 : args.Length];
			for (int i = 0; i < parts.Length; i++)
				parts[i] = Format(args[i]);
			Engine.Print("[android] " + methodName + "(" + string.Join(", ", parts) + ")");
		}

		static string Format(object arg)
		{
			if (arg == null)
				return "null";
			if (arg is bool)
				return (bool)arg ? "true" : "false";
			IFormattable f = arg as IFormattable;
			return f != null ? f.ToString(null, CultureInfo.InvariantCulture) : arg.ToString();
		}

		// Nothing is held on the Java side.
		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
