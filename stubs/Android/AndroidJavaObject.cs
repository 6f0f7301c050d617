// Stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass): calls are answered by the AndroidDevice model.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string javaClass;
		internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		internal AndroidJavaObject(string javaClass, params (string name, object value)[] fields)
		{
			this.javaClass = javaClass;
			foreach ((string name, object value) in fields)
				this.fields[name] = value;
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)AndroidDevice.Answer(this, methodName, args);
		}

		public void Call(string methodName, params object[] args)
		{
			AndroidDevice.Answer(this, methodName, args);
		}

		/// <summary>
		/// Answered the same way as an instance Call on this object, while Unity calls a static
		/// method of the object's Java class.
		/// </summary>
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)AndroidDevice.Answer(this, methodName, args);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			AndroidDevice.Answer(this, methodName, args);
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return (FieldType)fields[fieldName];
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return (FieldType)AndroidDevice.Static(javaClass, fieldName);
		}

		/// <summary>
		/// Empty here, while Unity's Dispose releases the Java reference.
		/// </summary>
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
