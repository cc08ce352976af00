// Stand-in for the game's servers: JSON to plain values (Dictionary<string, object>, List<object>, long, double, bool, string, null).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class JsonPlain
    {
        /// <summary>Parses JSON text, leaving date-like strings as strings.</summary>
        public static JToken Parse(string json)
        {
            using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return JToken.ReadFrom(reader);
        }

        public static object ToPlain(JToken token)
        {
            if (token == null) return null;
            switch (token.Type)
            {
                case JTokenType.Object:
                    var dictionary = new Dictionary<string, object>();
                    foreach (var property in ((JObject)token).Properties()) dictionary[property.Name] = ToPlain(property.Value);
                    return dictionary;
                case JTokenType.Array:
                    var list = new List<object>();
                    foreach (var item in token) list.Add(ToPlain(item));
                    return list;
                case JTokenType.Integer: return token.Value<long>();
                case JTokenType.Float: return token.Value<double>();
                case JTokenType.Boolean: return token.Value<bool>();
                case JTokenType.String: return token.Value<string>();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default: return token.ToString();
            }
        }

        /// <summary>The object as a plain dictionary; anything that is not a JSON object gives an empty one.</summary>
        public static Dictionary<string, object> ToDictionary(JToken token)
        {
            return ToPlain(token) as Dictionary<string, object> ?? new Dictionary<string, object>();
        }
    }
}
