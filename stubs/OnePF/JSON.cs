// Stand-in for the billing plugin's JSON object, parsed for real with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace OnePF
{
	public class JSON
	{
		// Values: string, double, bool, null, JSON (object) or List<object> (array).
		public Dictionary<string, object> fields = new Dictionary<string, object>();

		public JSON(string text) : this(Parse(text))
		{
		}

		JSON(JsonElement element)
		{
			foreach (JsonProperty p in element.EnumerateObject())
				fields[p.Name] = Value(p.Value);
		}

		public static JSON[] ParseArray(string text)
		{
			return Parse(text).EnumerateArray().Select(e => new JSON(e)).ToArray();
		}

		public int ToInt(string fieldName)
		{
			return fields.TryGetValue(fieldName, out object v) ? Convert.ToInt32(v, CultureInfo.InvariantCulture) : 0;
		}

		public float ToFloat(string fieldName)
		{
			return fields.TryGetValue(fieldName, out object v) ? Convert.ToSingle(v, CultureInfo.InvariantCulture) : 0f;
		}

		public bool ToBoolean(string fieldName)
		{
			return fields.TryGetValue(fieldName, out object v) && Convert.ToBoolean(v, CultureInfo.InvariantCulture);
		}

		public string ToString(string fieldName)
		{
			return fields.TryGetValue(fieldName, out object v) && v != null ? Convert.ToString(v, CultureInfo.InvariantCulture) : string.Empty;
		}

		// T = JSON for nested objects, or a number/string type converted from each item.
		public T[] ToArray<T>(string fieldName)
		{
			if (!fields.TryGetValue(fieldName, out object v) || !(v is List<object> list))
				return new T[0];
			return list.Select(x => x is T t ? t : (T)Convert.ChangeType(x, typeof(T), CultureInfo.InvariantCulture)).ToArray();
		}

		static JsonElement Parse(string text)
		{
			using JsonDocument doc = JsonDocument.Parse(text);
			return doc.RootElement.Clone();
		}

		static object Value(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return new JSON(e);
				case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
