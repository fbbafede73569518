// Stand-in for the JSONObject library: builds a JSON object of string fields, keys in the order added,
// and prints it as JSON text (written through System.Text.Json).
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type;
	readonly List<string> keys = new List<string>();
	readonly List<string> values = new List<string>();

	public JSONObject(Type t)
	{
		type = t;
	}

	// Adds a string field; the node becomes an object if it was not one (the only kind printed).
	public void AddField(string name, string val)
	{
		type = Type.OBJECT;
		keys.Add(name);
		values.Add(val);
	}

	public string print()
	{
		using (MemoryStream ms = new MemoryStream()) {
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) {
				w.WriteStartObject();
				for (int i = 0; i < keys.Count; i++)
					w.WriteString(keys[i], values[i]);
				w.WriteEndObject();
			}
			return Encoding.UTF8.GetString(ms.ToArray());
		}
	}
}
