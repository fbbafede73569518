// Stand-in for the SimpleJSON parser: a JSON text becomes a tree of nodes read by key or index; a missing
// key reads as a node equal to null (empty Value, empty AsArray). Parsing goes through System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
				return Build(doc.RootElement);
		}

		static JSONNode Build(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				JSONClass obj = new JSONClass();
				foreach (JsonProperty p in e.EnumerateObject())
					obj.Set(p.Name, Build(p.Value));
				return obj;
			case JsonValueKind.Array:
				JSONArray arr = new JSONArray();
				foreach (JsonElement item in e.EnumerateArray())
					arr.items.Add(Build(item));
				return arr;
			case JsonValueKind.String:
				return new JSONData(e.GetString(), JSONData.Kind.String);
			case JsonValueKind.Number:
				return new JSONData(e.GetRawText(), JSONData.Kind.Number);
			case JsonValueKind.True:
			case JsonValueKind.False:
				return new JSONData(e.GetRawText(), JSONData.Kind.Bool);
			default:
				return new JSONData("null", JSONData.Kind.Null);
			}
		}
	}

	public abstract class JSONNode
	{
		public virtual JSONNode this[string aKey] { get { return new JSONMissing(); } }
		public virtual JSONNode this[int aIndex] { get { return new JSONMissing(); } }
		public virtual int Count { get { return 0; } }
		public virtual string Value { get { return ""; } }

		// True for a missing key and for JSON null.
		internal virtual bool IsNull { get { return false; } }

		public float AsFloat
		{
			get {
				float v;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
			}
		}

		public virtual JSONArray AsArray { get { return this as JSONArray; } }

		internal abstract void Write(Utf8JsonWriter w);

		// The node as JSON text.
		public override string ToString()
		{
			using (MemoryStream ms = new MemoryStream()) {
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
					Write(w);
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (b is null)
				return a is null || a.IsNull;
			if (a is null)
				return b is JSONNode n && n.IsNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	// An object: keys kept in the order read.
	public class JSONClass : JSONNode
	{
		readonly List<string> keys = new List<string>();
		readonly Dictionary<string, JSONNode> values = new Dictionary<string, JSONNode>();

		internal void Set(string key, JSONNode value)
		{
			if (!values.ContainsKey(key))
				keys.Add(key);
			values[key] = value;
		}

		public override JSONNode this[string aKey]
		{
			get {
				JSONNode n;
				return values.TryGetValue(aKey, out n) ? n : new JSONMissing();
			}
		}

		public override int Count { get { return keys.Count; } }

		internal override void Write(Utf8JsonWriter w)
		{
			w.WriteStartObject();
			foreach (string k in keys) {
				w.WritePropertyName(k);
				values[k].Write(w);
			}
			w.WriteEndObject();
		}
	}

	public class JSONArray : JSONNode
	{
		internal readonly List<JSONNode> items = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : new JSONMissing(); }
		}

		public override int Count { get { return items.Count; } }

		internal override void Write(Utf8JsonWriter w)
		{
			w.WriteStartArray();
			foreach (JSONNode n in items)
				n.Write(w);
			w.WriteEndArray();
		}
	}

	// A string, number, true/false or null; Value is its text (a number as written).
	public class JSONData : JSONNode
	{
		internal enum Kind { String, Number, Bool, Null }

		readonly string value;
		readonly Kind kind;

		internal JSONData(string value, Kind kind)
		{
			this.value = value;
			this.kind = kind;
		}

		public override string Value { get { return value; } }

		internal override bool IsNull { get { return kind == Kind.Null; } }

		internal override void Write(Utf8JsonWriter w)
		{
			if (kind == Kind.String)
				w.WriteStringValue(value);
			else
				w.WriteRawValue(value);
		}
	}

	// What a missing key or index reads as: equal to null, Value "", AsArray an empty array.
	class JSONMissing : JSONNode
	{
		internal override bool IsNull { get { return true; } }

		/// <summary>
		/// Reading AsArray on a missing key gives a new empty array that stays detached, unlike
		/// SimpleJSON, whose lazy node adds that array to the object it was read from under the
		/// missing key.
		/// </summary>
		public override JSONArray AsArray { get { return new JSONArray(); } }

		internal override void Write(Utf8JsonWriter w)
		{
			w.WriteNullValue();
		}

		public override string ToString()
		{
			return "";
		}
	}
}
