// Stand-in for the SimpleJSON library: Parse gives the key/value pairs of a JSON object, whose
// values cast to string; a malformed text throws JSON.Exception with its line. The parsing is
// handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode : IEnumerable<KeyValuePair<string, JSONNode>>
	{
		JsonElement element;
		internal JSONNode(JsonElement element) { this.element = element; }

		public static explicit operator string(JSONNode node)
		{
			return node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();
		}

		public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
		{
			if (element.ValueKind != JsonValueKind.Object)
				yield break;
			foreach (var p in element.EnumerateObject())
				yield return new KeyValuePair<string, JSONNode>(p.Name, new JSONNode(p.Value));
		}
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public static class JSON
	{
		public class Exception : System.Exception
		{
			public int Line { get; private set; }
			public Exception(string message, int line) : base(message) { Line = line; }
		}

		public static JSONNode Parse(string text)
		{
			try
			{
				return new JSONNode(JsonDocument.Parse(text).RootElement);
			}
			catch (JsonException e)
			{
				throw new Exception(e.Message, (int)(e.LineNumber ?? 0) + 1);
			}
		}
	}
}
