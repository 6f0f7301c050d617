// Stand-in for Unity's engine core: Object, the root of every engine object (null when destroyed, Destroy, Instantiate, Find).
using System;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool dying, destroyed;

		public virtual string name { get; set; }

		static bool Gone(Object o) => o is null || o.destroyed;

		public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);

		public static bool operator !=(Object a, Object b) => !(a == b);

		public static implicit operator bool(Object exists) => !Gone(exists);

		public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;

		public override int GetHashCode() => base.GetHashCode();

		internal Object Copy()
		{
			var copy = (Object)MemberwiseClone();
			copy.name = name + "(Clone)";
			return copy;
		}

		/// <summary>Destroyed at the end of the current frame (of the next one when called between frames).</summary>
		public static void Destroy(Object obj) => Engine.Doom(obj, 0f);

		public static void Destroy(Object obj, float t) => Engine.Doom(obj, t);

		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original);

		public static Object Instantiate(Object original) => Engine.Clone(original);

		/// <summary>The active scene objects of the type, as an array of exactly that type.</summary>
		public static Object[] FindSceneObjectsOfType(Type type)
		{
			Object[] found = Engine.SceneObjects().Where(type.IsInstanceOfType).ToArray();
			Array result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}

		public static T FindObjectOfType<T>() where T : Object => Engine.SceneObjects().OfType<T>().FirstOrDefault();
	}
}
