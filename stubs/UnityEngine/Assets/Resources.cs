// Stand-in for Unity's Resources and AssetBundle: assets made from plain files under Engine.ResourcesFolder.
//
// A file <folder>/<name>.<any ext> loads as the asked type: TextAsset (its text and bytes), Texture2D
// (an image file: .png/.jpg/.jpeg; size from the PNG header), AudioClip (any file; length from a WAV
// header, else 1 s), any Component type (an asset GameObject named <name> holding the component; the
// content is ignored), any other Object type (e.g. Material, Font) made empty. Without a type the
// extension picks: image -> Texture2D, .wav/.ogg/.mp3 -> AudioClip, else TextAsset. Among files of the
// same name the one whose extension fits the type wins. Every asset's name is <name>.
// An AssetBundle is either a folder (WWW of a file: URL naming a folder) or a zip archive (WWW bytes);
// LoadAsset(name, type) loads its top-level or zipped file <name>.<any ext> by the same rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, typeof(Object));

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		/// <summary>Loads once per folder, path and type: a second call gives the same object until it is unloaded or destroyed.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = Engine.ResourcesFolder + "|" + path.ToLowerInvariant() + "|" + systemTypeInstance;
			if (cache.TryGetValue(key, out Object hit) && hit != null)
				return hit;
			string dir = Path.Combine(Engine.ResourcesFolder, Path.GetDirectoryName(path) ?? "");
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
			string file = AssetFiles.Pick(files, Path.GetFileName(path), systemTypeInstance);
			if (file == null)
				return null;
			return cache[key] = AssetFiles.Make(Path.GetFileName(file), () => File.ReadAllBytes(file), systemTypeInstance);
		}

		/// <summary>Every asset of type T in the folder (its top level); for GameObject in "Bundles/prefabs" the registered prefabs.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(GameObject))
				return path.Trim('/') == "Bundles/prefabs" ? Engine.Prefabs.Cast<T>().ToArray() : new T[0];
			string dir = Path.Combine(Engine.ResourcesFolder, path);
			if (!Directory.Exists(dir))
				return new T[0];
			return Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct().OrderBy(n => n, StringComparer.Ordinal)
				.Select(n => Load(path.TrimEnd('/') + "/" + n, typeof(T)) as T).Where(o => o != null).ToArray();
		}

		/// <summary>Forgets the asset: the next Load makes a new one.</summary>
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (string key in cache.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList())
				cache.Remove(key);
		}

		/// <summary>Forgets the destroyed assets.</summary>
		public static void UnloadUnusedAssets()
		{
			foreach (string key in cache.Where(p => p.Value == null).Select(p => p.Key).ToList())
				cache.Remove(key);
		}
	}

	/// <summary>The file rules shared by Resources and AssetBundle.</summary>
	static class AssetFiles
	{
		static readonly string[] images = { ".png", ".jpg", ".jpeg" }, sounds = { ".wav", ".ogg", ".mp3" };

		static bool IsImage(string file) => images.Contains(Path.GetExtension(file).ToLowerInvariant());
		static bool IsSound(string file) => sounds.Contains(Path.GetExtension(file).ToLowerInvariant());

		static bool Fits(string file, Type type)
		{
			if (typeof(Texture).IsAssignableFrom(type))
				return IsImage(file);
			if (type == typeof(AudioClip))
				return IsSound(file);
			if (type == typeof(TextAsset))
				return !IsImage(file) && !IsSound(file);
			return true;
		}

		/// <summary>Of the files named name.*, the first whose extension fits the type, else the first (a texture needs an image).</summary>
		public static string Pick(IEnumerable<string> files, string name, Type type)
		{
			var named = files.Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
				.OrderBy(f => f, StringComparer.Ordinal).ToList();
			return named.FirstOrDefault(f => Fits(f, type)) ?? (typeof(Texture).IsAssignableFrom(type) ? null : named.FirstOrDefault());
		}

		public static Object Make(string fileName, Func<byte[]> read, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(fileName);
			if (type == null || type == typeof(Object))
				type = IsImage(fileName) ? typeof(Texture2D) : IsSound(fileName) ? typeof(AudioClip) : typeof(TextAsset);
			Object asset;
			if (type == typeof(TextAsset))
				asset = new TextAsset(read());
			else if (typeof(Texture).IsAssignableFrom(type))
			{
				var texture = new Texture2D(0, 0);
				texture.LoadImage(read());
				asset = texture;
			}
			else if (type == typeof(AudioClip))
				asset = new AudioClip(read());
			else if (type == typeof(Material))
				asset = new Material(null);
			else if (typeof(Component).IsAssignableFrom(type))
			{
				bool building = Engine.BuildingPrefabs;
				Engine.BuildingPrefabs = true;
				try
				{
					asset = new GameObject(name).AddComponent(type);
				}
				finally
				{
					Engine.BuildingPrefabs = building;
				}
			}
			else
				asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, Func<byte[]>> files = new Dictionary<string, Func<byte[]>>();
		readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal AssetBundle(string folder)
		{
			foreach (string f in Directory.GetFiles(folder))
				files[Path.GetFileName(f)] = () => File.ReadAllBytes(f);
		}

		AssetBundle() { }

		/// <summary>The bundle in a zip archive's bytes, or null when they are no zip.</summary>
		internal static AssetBundle FromZip(byte[] bytes)
		{
			if (bytes.Length < 4 || bytes[0] != 'P' || bytes[1] != 'K')
				return null;
			var bundle = new AssetBundle();
			using (var zip = new ZipArchive(new MemoryStream(bytes)))
				foreach (ZipArchiveEntry e in zip.Entries.Where(e => e.Name != ""))
				{
					var data = new MemoryStream();
					using (Stream s = e.Open())
						s.CopyTo(data);
					byte[] content = data.ToArray();
					bundle.files[e.Name] = () => content;
				}
			return bundle;
		}

		public Object LoadAsset(string name, Type type)
		{
			string key = name.ToLowerInvariant() + "|" + type;
			if (loaded.TryGetValue(key, out Object hit) && hit != null)
				return hit;
			string file = AssetFiles.Pick(files.Keys, name, type);
			return file == null ? null : loaded[key] = AssetFiles.Make(file, files[file], type);
		}

		/// <summary>Closes the bundle; with true also destroys what it loaded.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in loaded.Values)
					if (o != null)
						DestroyImmediate(o is Component c ? c.gameObject : o);
			loaded.Clear();
			files.Clear();
		}
	}
}
