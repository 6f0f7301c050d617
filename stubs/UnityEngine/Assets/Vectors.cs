// Stand-in for Unity's vector values: Vector2, Vector3, Vector4, Quaternion, Rect (plain math, nothing rendered).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);
		public float magnitude => (float)Math.Sqrt(x * x + y * y);

		/// <summary>Unsigned angle in degrees between two directions.</summary>
		public static float Angle(Vector2 from, Vector2 to)
		{
			float m = from.magnitude * to.magnitude;
			if (m < 1e-15f)
				return 0;
			return (float)(Math.Acos(Mathf.Clamp((from.x * to.x + from.y * to.y) / m, -1, 1)) * 180 / Math.PI);
		}

		public override string ToString() => $"({x:F1}, {y:F1})";
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0) { }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 down => new Vector3(0, -1, 0);

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => Normalize(this);

		public static Vector3 Normalize(Vector3 value)
		{
			float m = value.magnitude;
			return m > 1e-5f ? value / m : zero;
		}

		public void Normalize()
		{
			this = Normalize(this);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		/// <summary>
		/// Unity compares vectors by the length of their difference (under 1e-5); here each
		/// component is compared with Mathf.Approximately.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) => Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.y, b.y) && Mathf.Approximately(a.z, b.z);
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

		public override bool Equals(object other) => other is Vector3 v && this == v;
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Vector4
	{
		public float x, y, z, w;

		public Vector4(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
	}

	/// <summary>A rotation, held in this stand-in as its Euler angles (degrees).</summary>
	public struct Quaternion
	{
		Vector3 euler;

		public static Quaternion identity => new Quaternion();

		public static Quaternion Euler(float x, float y, float z) => new Quaternion { euler = new Vector3(x, y, z) };

		/// <summary>The angles, each in [0, 360).</summary>
		public Vector3 eulerAngles
		{
			// Unity derives the angles from the stored rotation and may give an equivalent set,
			// such as (80, 180, 180) for Euler(100, 0, 0); here each stored angle is only wrapped,
			// giving (100, 0, 0).
			get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); }
			set { euler = value; }
		}

		static float Wrap(float a)
		{
			a %= 360;
			return a < 0 ? a + 360 : a;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		// Setting a min edge keeps the max edge where it was, as in Unity.
		public float xMin
		{
			get { return x; }
			set { float max = xMax; x = value; width = max - x; }
		}

		public float xMax
		{
			get { return x + width; }
			set { width = value - x; }
		}

		public float yMin
		{
			get { return y; }
			set { float max = yMax; y = value; height = max - y; }
		}

		public float yMax
		{
			get { return y + height; }
			set { height = value - y; }
		}
	}
}
