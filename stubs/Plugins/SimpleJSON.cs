// Stand-in for the SimpleJSON plug-in: JSONNode with string and int indexers and its string
// conversion, and JSON.Parse. The parsing is handed on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement element;
		readonly bool exists;

		internal JSONNode(JsonElement element, bool exists)
		{
			this.element = element;
			this.exists = exists;
		}

		public JSONNode this[string key]
		{
			get
			{
				if (exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement e)) return new JSONNode(e, true);
				return new JSONNode(default(JsonElement), false);
			}
		}

		public JSONNode this[int index]
		{
			get
			{
				if (exists && element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength()) return new JSONNode(element[index], true);
				return new JSONNode(default(JsonElement), false);
			}
		}

		/// <summary>The node's value as text: a string as it is, other values as JSON; null where nothing stands.</summary>
		public string Value
		{
			get
			{
				if (!exists) return null;
				return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
			}
		}

		public static implicit operator string(JSONNode node) { return node?.Value; }
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
				return new JSONNode(doc.RootElement.Clone(), true);
		}
	}
}
