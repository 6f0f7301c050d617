// Stands in for NGUI: BetterList, NGUITools, NGUIMath and Localization.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BetterList<T>
{
	public T[] buffer;
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
			Array.Resize(ref buffer, Math.Max(32, size * 2));
		buffer[size++] = item;
	}

	public void Clear()
	{
		size = 0;
	}

	public T[] ToArray()
	{
		T[] items = new T[size];
		if (size > 0)
			Array.Copy(buffer, items, size);
		return items;
	}
}

public static class NGUITools
{
	static AudioSource mSource;

	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject("GameObject");
		go.layer = parent.layer;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		return go;
	}

	public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
	{
		GameObject child = AddChild(go);
		child.name = typeof(T).Name;
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		return widget;
	}

	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	// Plays the clip on one shared AudioSource (made on first use) and returns it.
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null)
			return null;
		if (mSource == null)
			mSource = new GameObject("NGUI Sound").AddComponent<AudioSource>();
		mSource.clip = clip;
		mSource.volume = volume;
		mSource.pitch = pitch;
		mSource.Play();
		return mSource;
	}
}

public static class NGUIMath
{
	// Pixel rect (y up from the top) of a width x height texture -> texture coordinates (0..1, y up from the bottom).
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0)
			return rect;
		return new Rect(rect.xMin / width, 1f - rect.yMax / height, rect.width / width, rect.height / height);
	}
}

// Reads the CSV text resource "Localization": a row "KEY,<language>,<language>..." then rows "key,<text>,<text>...".
public static class Localization
{
	static bool mLoaded;
	static string[] mLanguages;
	static int mIndex;
	static Dictionary<string, string[]> mDict = new Dictionary<string, string[]>();

	public static string[] knownLanguages { get { Load(); return mLanguages; } }

	public static string language
	{
		get
		{
			Load();
			return mLanguages != null && mLanguages.Length > 0 ? mLanguages[mIndex] : null;
		}
		set
		{
			Load();
			int i = mLanguages != null ? Array.IndexOf(mLanguages, value) : -1;
			if (i >= 0)
				mIndex = i;
		}
	}

	// The text for key in the current language; the key itself when there is none.
	public static string Get(string key)
	{
		Load();
		string[] texts;
		if (key != null && mDict.TryGetValue(key, out texts) && mIndex < texts.Length && texts[mIndex] != "")
			return texts[mIndex];
		return key;
	}

	static void Load()
	{
		if (mLoaded)
			return;
		mLoaded = true;
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset == null)
			return;
		List<List<string>> rows = ParseCsv(asset.text.TrimStart('\uFEFF'));
		if (rows.Count == 0)
			return;
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		for (int i = 1; i < rows.Count; i++)
		{
			if (rows[i][0] != "")
				mDict[rows[i][0]] = rows[i].GetRange(1, rows[i].Count - 1).ToArray();
		}
	}

	// Commas separate cells, line breaks rows; a quoted cell may hold commas, line breaks and "" for a quote.
	static List<List<string>> ParseCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c != '"')
					cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"')
					cell.Append(text[++i]);
				else
					quoted = false;
			}
			else if (c == '"')
				quoted = true;
			else if (c == ',' || c == '\n')
			{
				row.Add(cell.ToString());
				cell.Clear();
				if (c == '\n')
				{
					rows.Add(row);
					row = new List<string>();
				}
			}
			else if (c != '\r')
				cell.Append(c);
		}
		if (cell.Length > 0 || row.Count > 0)
		{
			row.Add(cell.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
