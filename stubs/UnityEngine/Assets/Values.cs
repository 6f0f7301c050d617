// Stand-in for Unity's other values: Color, Color32, Mathf, AnimationCurve, Keyframe, LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1) { }

		public static Color clear => new Color(0, 0, 0, 0);
		public static Color black => new Color(0, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public static Color green => new Color(0, 1, 0);

		/// <summary>Hue, saturation and value, each 0..1, to an opaque colour.</summary>
		public static Color HSVToRGB(float H, float S, float V)
		{
			float h = (H - (float)Math.Floor(H)) * 6;
			int sector = (int)h % 6;
			float f = h - (float)Math.Floor(h), p = V * (1 - S), q = V * (1 - S * f), t = V * (1 - S * (1 - f));
			switch (sector)
			{
				case 0: return new Color(V, t, p);
				case 1: return new Color(q, V, p);
				case 2: return new Color(p, V, t);
				case 3: return new Color(p, q, V);
				case 4: return new Color(t, p, V);
				default: return new Color(V, p, q);
			}
		}

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static bool operator ==(Color x, Color y) => Mathf.Approximately(x.r, y.r) && Mathf.Approximately(x.g, y.g) && Mathf.Approximately(x.b, y.b) && Mathf.Approximately(x.a, y.a);
		public static bool operator !=(Color x, Color y) => !(x == y);
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		public static implicit operator Color32(Color c) => new Color32(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));

		static byte Byte(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255);

		public override bool Equals(object other) => other is Color c && this == c;
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public static int Abs(int value) => Math.Abs(value);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static float Round(float f) => (float)Math.Round(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => Clamp(value, 0, 1);
		/// <summary>
		/// Unity allows about a millionth of the larger value plus a tiny floor; this floor is
		/// 1e-5, so 0 and 0.000005 count as equal.
		/// </summary>
		public static bool Approximately(float a, float b) => Math.Abs(a - b) <= 1e-5f * Math.Max(1, Math.Max(Math.Abs(a), Math.Abs(b)));
	}

	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	/// <summary>A curve of keys; Evaluate is linear between neighbouring keys and holds the end values outside them.</summary>
	public class AnimationCurve
	{
		Keyframe[] mKeys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])mKeys.Clone(); }
			set
			{
				mKeys = (Keyframe[])(value ?? new Keyframe[0]).Clone();
				Array.Sort(mKeys, (p, q) => p.time.CompareTo(q.time));
			}
		}

		public int length => mKeys.Length;
		public Keyframe this[int index] => mKeys[index];

		/// <summary>
		/// Unity interpolates with each key's tangents; this stub draws straight lines, so keys
		/// (0,0) and (1,1) give 0.25 at time 0.25.
		/// </summary>
		public float Evaluate(float time)
		{
			if (mKeys.Length == 0)
				return 0;
			if (time <= mKeys[0].time)
				return mKeys[0].value;
			for (int i = 1; i < mKeys.Length; i++)
			{
				Keyframe p = mKeys[i - 1], q = mKeys[i];
				if (time <= q.time)
					return q.time > p.time ? p.value + (q.value - p.value) * (time - p.time) / (q.time - p.time) : q.value;
			}
			return mKeys[mKeys.Length - 1].value;
		}
	}

	/// <summary>Layer bits. GetMask names layers on the fly: the first name ever seen is bit 0, the next bit 1, ...</summary>
	public struct LayerMask
	{
		static readonly List<string> layers = new List<string>();

		public int value;

		/// <summary>
		/// Unity reads layers from project settings and skips unknown names; here each new name
		/// takes the next bit, and a 33rd name lands on bit 0, since C# masks the shift count.
		/// </summary>
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				if (!layers.Contains(n))
					layers.Add(n);
				mask |= 1 << layers.IndexOf(n);
			}
			return mask;
		}

		public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
		public static implicit operator int(LayerMask mask) => mask.value;
	}
}
