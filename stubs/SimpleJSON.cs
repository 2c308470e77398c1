// Stand-in for SimpleJSON, which no registry serves: a small reader over System.Text.Json with what
// the factories call. A missing key gives a node that equals null and turns into a null string; a
// value turns into its text, numbers as written.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            return new JSONNode(JsonDocument.Parse(text).RootElement);
        }
    }

    public class JSONNode
    {
        private readonly JsonElement element;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
        }

        public JSONNode this[string key]
        {
            get
            {
                if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement child))
                {
                    return new JSONNode(child);
                }
                return new JSONNode(default(JsonElement));
            }
        }

        private bool IsMissing { get { return element.ValueKind == JsonValueKind.Undefined; } }

        public static bool operator ==(JSONNode node, object other)
        {
            if (other is null) return node is null || node.IsMissing;
            return ReferenceEquals(node, other);
        }

        public static bool operator !=(JSONNode node, object other) { return !(node == other); }

        public override bool Equals(object other) { return this == other; }

        public override int GetHashCode() { return element.GetHashCode(); }

        public static implicit operator string(JSONNode node)
        {
            if (node is null || node.IsMissing) return null;
            return node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();
        }
    }
}
