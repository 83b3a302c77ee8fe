using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Assets.Scripts.Serialization
{
    /// <summary>
    /// A JSON value, parsed and written by Newtonsoft.Json. Empty text gives an object with no
    /// fields, and strings come back exactly as written.
    /// </summary>
    public class JSONObject
    {
        /// <summary>
        /// DateParseHandling.None keeps date-like text as a string. Otherwise "2026-01-01T00:00:00"
        /// would be read as a date and come back reformatted.
        /// </summary>
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None
        };

        private readonly JToken _token;

        public JSONObject() : this(new JObject())
        {
        }

        /// <summary>
        /// Null, empty or whitespace-only text gives an empty object instead of a parse error.
        /// </summary>
        public JSONObject(string json)
            : this(string.IsNullOrWhiteSpace(json) ? new JObject() : JsonConvert.DeserializeObject<JToken>(json, _settings))
        {
        }

        private JSONObject(JToken token)
        {
            _token = token;
        }

        public JSONObject this[string name]
        {
            get { return new JSONObject(_token[name]); }
        }

        public JSONObject this[int index]
        {
            get { return new JSONObject(_token[index]); }
        }

        public string str
        {
            get { return (string)_token; }
        }

        public bool b
        {
            get { return (bool)_token; }
        }

        public double n
        {
            get { return (double)_token; }
        }

        public bool IsArray
        {
            get { return _token.Type == JTokenType.Array; }
        }

        public int Count
        {
            // Only arrays and objects have a count, so any other token throws at the cast.
            get { return ((JContainer)_token).Count; }
        }

        public bool HasField(string name)
        {
            // A token that is not an object has no fields, so the answer is false rather than an
            // exception.
            var jObject = _token as JObject;
            return jObject != null && jObject.ContainsKey(name);
        }

        public void SetField(string name, bool value)
        {
            _token[name] = value;
        }

        public string ToString(bool pretty)
        {
            return _token.ToString(pretty ? Formatting.Indented : Formatting.None);
        }

        public Dictionary<string, string> ToDictionary()
        {
            var result = new Dictionary<string, string>();
            // Only an object converts. A field whose value is itself an object or array fails the
            // string cast.
            foreach (var property in ((JObject)_token).Properties())
            {
                result.Add(property.Name, (string)property.Value);
            }
            return result;
        }
    }
}
