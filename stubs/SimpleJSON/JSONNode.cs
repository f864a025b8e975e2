// Replacement for SimpleJSON's JSONNode, handing on to System.Text.Json.Nodes. A missing key or index
// reads as empty, zero or false.
using System.Globalization;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonNode node;

        JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JsonNode.Parse(aJSON));
        }

        public JSONNode this[string aKey] { get { return new JSONNode(node is JsonObject ? node[aKey] : null); } }
        public JSONNode this[int aIndex] { get { return new JSONNode(node is JsonArray ? node[aIndex] : null); } }

        public int Count { get { return node is JsonArray ? node.AsArray().Count : node is JsonObject ? node.AsObject().Count : 0; } }
        public string Value { get { return node is JsonValue ? node.ToString() : string.Empty; } }

        public float AsFloat
        {
            get
            {
                float value;
                float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                return value;
            }
        }

        public int AsInt
        {
            get
            {
                int value;
                int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
                return value;
            }
        }

        public bool AsBool
        {
            get
            {
                bool value;
                // Only "true" or "false" parse, and any other value reads false, unlike
                // SimpleJSON, which treats a non-empty unparsable value as true.
                bool.TryParse(Value, out value);
                return value;
            }
        }

        public static implicit operator string(JSONNode aNode)
        {
            return aNode.Value;
        }
    }
}
