using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Studio
{
    public static class Utils
    {
        /// <summary>Parses JSON: objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double.</summary>
        public static Dictionary<string, object> JsonToDictionary(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return ToPlain(JToken.Parse(json)) as Dictionary<string, object>;
        }

        static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JTokenType.Array:
                    return token.Select(ToPlain).ToList();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }

        /// <summary>Reads a value as T: numbers are converted, a missing key or null dictionary gives default.
        /// With isConvert, a string value is parsed into the asked type as well.</summary>
        public static T Get<T>(this Dictionary<string, object> data, string key, bool isConvert = false)
        {
            object value;
            if (data == null || key == null || !data.TryGetValue(key, out value) || value == null) return default(T);
            if (value is T typed) return typed;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (value is string && type != typeof(string) && !isConvert) return default(T);
            try
            {
                if (type.IsEnum)
                    return (T)(value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture)));
                if (type == typeof(bool) && value is string b) return (T)(object)(b == "1" || b.Equals("true", StringComparison.OrdinalIgnoreCase));
                if (value is IConvertible && (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)))
                    return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (FormatException) { return default(T); }
            catch (OverflowException) { return default(T); }
            catch (ArgumentException) { return default(T); }
            return default(T);
        }
    }
}
