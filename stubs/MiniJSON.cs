// Stand-in for the MiniJSON script: hands on to System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

public static class MiniJSON
{
	/// <summary>Non-finite numbers come out as NaN/Infinity, as MiniJSON's did.</summary>
	public static string JsonEncode(object o)
	{
		var m = new MemoryStream();
		using (var w = new Utf8JsonWriter(m)) Write(w, o);
		return Encoding.UTF8.GetString(m.ToArray());
	}

	static void Write(Utf8JsonWriter w, object o)
	{
		switch (o)
		{
			case null: w.WriteNullValue(); break;
			case string s: w.WriteStringValue(s); break;
			case bool b: w.WriteBooleanValue(b); break;
			case IDictionary d:
				w.WriteStartObject();
				foreach (DictionaryEntry e in d) { w.WritePropertyName(e.Key.ToString()); Write(w, e.Value); }
				w.WriteEndObject();
				break;
			case IEnumerable l:
				w.WriteStartArray();
				foreach (var v in l) Write(w, v);
				w.WriteEndArray();
				break;
			case IFormattable f: w.WriteRawValue(f.ToString(null, CultureInfo.InvariantCulture), true); break;
		}
	}

	/// <summary>Hashtable, ArrayList, double, string, bool or null; null too for text that is not JSON.</summary>
	public static object JsonDecode(string json)
	{
		try
		{
			using var d = JsonDocument.Parse(json);
			return Read(d.RootElement);
		}
		catch (Exception) { return null; }
	}

	static object Read(JsonElement e) => e.ValueKind switch
	{
		JsonValueKind.Object => new Hashtable(e.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value))),
		JsonValueKind.Array => new ArrayList(e.EnumerateArray().Select(Read).ToList()),
		JsonValueKind.String => e.GetString(),
		JsonValueKind.Number => e.GetDouble(),
		JsonValueKind.True => true,
		JsonValueKind.False => false,
		_ => null
	};
}
