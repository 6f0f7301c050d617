// Stand-in for Unity's asset types: TextAsset, Texture, Texture2D, TextureFormat, Material, Shader, Sprite, Font, AudioClip.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		public byte[] bytes => data;

		/// <summary>The bytes as text (UTF-8 unless a byte order mark says otherwise; the mark is dropped).</summary>
		public string text => Decode(data);

		internal static string Decode(byte[] data)
		{
			using (var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
				return reader.ReadToEnd();
		}
	}

	public enum TextureFormat
	{
		ARGB32
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>Holds only its size; nothing is decoded or drawn.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		/// <summary>Takes width and height from PNG bytes; false (size kept) for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24)
				return false;
			for (int i = 0; i < png.Length; i++)
				if (data[i] != png[i])
					return false;
			width = BigEndian(data, 16);
			height = BigEndian(data, 20);
			return true;
		}

		static int BigEndian(byte[] d, int at) => d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3];
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

		/// <summary>A shader of that name (the same object for the same name).</summary>
		public static Shader Find(string name)
		{
			if (!known.TryGetValue(name, out Shader s) || s == null)
				known[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Material(Shader shader)
		{
		}

		public Texture mainTexture { get; set; }
	}

	public class Sprite : Object
	{
	}

	public class Font : Object
	{
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds: from the bytes' WAV header when they have one, else 1.</summary>
		public float length { get; }

		internal AudioClip(byte[] data)
		{
			length = WavLength(data) ?? 1f;
		}

		static float? WavLength(byte[] d)
		{
			if (d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF" || Encoding.ASCII.GetString(d, 8, 4) != "WAVE")
				return null;
			int byteRate = 0;
			for (int at = 12; at + 8 <= d.Length; )
			{
				string id = Encoding.ASCII.GetString(d, at, 4);
				int size = BitConverter.ToInt32(d, at + 4);
				if (size < 0)
					break;
				if (id == "fmt " && at + 20 <= d.Length)
					byteRate = BitConverter.ToInt32(d, at + 16);
				if (id == "data")
					return byteRate > 0 ? (float)size / byteRate : null;
				at += 8 + size + (size & 1);
			}
			return null;
		}
	}
}
