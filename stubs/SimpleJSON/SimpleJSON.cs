// Stand-in for SimpleJSON: a thin wrapper over Newtonsoft.Json's JToken, which does the parsing
// and the writing.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JToken.Parse(aJSON));
        }
    }

    public class JSONNode
    {
        private readonly JToken _token;

        internal JSONNode(JToken token)
        {
            _token = token;
        }

        /// <summary>A missing key reads as a node with no value; setting a key works on objects.</summary>
        public JSONNode this[string aKey]
        {
            get { return new JSONNode((_token as JObject)?[aKey]); }
            set
            {
                if (_token is JObject obj)
                {
                    obj[aKey] = value?._token ?? JValue.CreateNull();
                }
            }
        }

        /// <summary>The value as text: null for a missing node or a container.</summary>
        public static implicit operator string(JSONNode d)
        {
            return d?._token is JValue value ? (string)value : null;
        }

        public override string ToString()
        {
            return _token == null ? string.Empty : _token.ToString(Formatting.None);
        }
    }
}
