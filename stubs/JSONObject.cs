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

	// Adds a string field; the node becomes an object if it was not one.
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
				switch (type) {
				case Type.OBJECT:
					w.WriteStartObject();
					for (int i = 0; i < keys.Count; i++)
						w.WriteString(keys[i], values[i]);
					w.WriteEndObject();
					break;
				case Type.ARRAY:
					w.WriteStartArray();
					w.WriteEndArray();
					break;
				case Type.STRING:
					w.WriteStringValue("");
					break;
				case Type.NUMBER:
					w.WriteNumberValue(0);
					break;
				case Type.BOOL:
					w.WriteBooleanValue(false);
					break;
				default:
					w.WriteNullValue();
					break;
				}
			}
			return Encoding.UTF8.GetString(ms.ToArray());
		}
	}
}
