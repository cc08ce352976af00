/*
 * Shared static helpers for the rest of the game. They turn JSON into plain dictionaries and lists
 * and read typed values back out of them, format numbers and times, wrap a few Unity calls, and
 * reversibly encode strings. JsonToDictionary and Get work as a pair. ToPlain produces only
 * Dictionary<string, object>, List<object>, int, long, double, string, bool or null, and Get
 * converts those into whatever type the caller asks for. None of the helpers keeps any state
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Studio
{
    public static class Utils
    {
        /// <summary>Parses JSON: objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double.</summary>
        public static Dictionary<string, object> JsonToDictionary(string json)
        {
            // Null or empty text returns null. Invalid JSON makes JToken.Parse throw. A top-level
            // array or scalar is not a dictionary, so the "as" cast returns null.
            if (string.IsNullOrEmpty(json)) return null;
            return ToPlain(JToken.Parse(json)) as Dictionary<string, object>;
        }

        static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    // Each property value is converted by the same recursion, so nested objects
                    // and arrays become plain dictionaries and lists at every depth.
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JTokenType.Array:
                    // Each element is converted on its own, so a list can hold a mix of
                    // dictionaries, numbers and strings.
                    return token.Select(ToPlain).ToList();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    // as SmartFox data carries them, a whole number that fits an int is an int (callers cast list items to int)
                    object value = ((JValue)token).Value;
                    // For example, 5 becomes int 5. 3000000000 stays a long, because casting it to
                    // int changes the value. 1.5 stays a double, and strings and bools pass
                    // through unchanged.
                    return value is long l && l == (int)l ? (int)l : value;
            }
        }

        /// <summary>Reads a value as T: numbers are converted, a missing key or null dictionary gives default.
        /// With isConvert, a string value is parsed into the asked type as well.</summary>
        public static T Get<T>(this Dictionary<string, object> data, string key, bool isConvert = false)
        {
            object value;
            // A missing key, a null value or a null dictionary gives default(T): 0 for numbers,
            // false for bool and null for reference types.
            if (data == null || key == null || !data.TryGetValue(key, out value) || value == null) return default(T);
            // A value that is already a T is returned as it is. This covers an int read with
            // Get<int>, and a nested dictionary or List<object> read as that same type.
            if (value is T typed) return typed;
            // Unwrapping Nullable lets Get<int?> convert values exactly as Get<int> does.
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            // A string is parsed into another type only when isConvert is set. For example, "12"
            // read with Get<int> gives 0, but with isConvert it gives 12. Reading a number as a
            // string always converts it, so 12 becomes "12".
            if (value is string && type != typeof(string) && !isConvert) return default(T);
            try
            {
                if (type.IsEnum)
                    return (T)(value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture)));
                // This path is reached only with isConvert. "1" or "true" in any case gives true,
                // and any other string gives false.
                if (type == typeof(bool) && value is string b) return (T)(object)(b == "1" || b.Equals("true", StringComparison.OrdinalIgnoreCase));
                // For example, a long 5000000000 read as int throws OverflowException and comes
                // back as 0. A double 2.5 read as int rounds to the even neighbour and gives 2.
                if (value is IConvertible && (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)))
                    return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (FormatException) { return default(T); }
            catch (OverflowException) { return default(T); }
            catch (ArgumentException) { return default(T); }
            // Any other pairing returns default(T), for example a List<object> asked for as a
            // dictionary.
            return default(T);
        }
            /// <summary>
            /// Any value other than zero is true, including negative numbers.
            /// </summary>
            public static bool ToBool(this int value)
        {
            return value != 0;
        }

        public static int ToInt(this object value)
        {
            // Null and text that does not parse both give 0. Surrounding spaces are trimmed first,
            // so " 42 " gives 42.
            if (value == null) return 0;
            if (value is string s)
            {
                int result;
                return int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
            }
            // Other values go through Convert.ToInt32, so a double is rounded and a long outside
            // the int range throws.
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static Vector2 ToVector2(string value)
        {
            if (string.IsNullOrEmpty(value)) return Vector2.zero;
            // For example, "(1.5, 2)" is trimmed at both ends to "1.5, 2" and gives x 1.5 and y 2.
            // A missing y gives 0, and text that is not a number makes float.Parse throw.
            var parts = value.Trim('(', ')', ' ').Split(',');
            float x = parts.Length > 0 ? float.Parse(parts[0].Trim(), CultureInfo.InvariantCulture) : 0f;
            float y = parts.Length > 1 ? float.Parse(parts[1].Trim(), CultureInfo.InvariantCulture) : 0f;
            return new Vector2(x, y);
        }

        public static string GetGameOS()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "android";
                case RuntimePlatform.IPhonePlayer:
                    return "ios";
                case RuntimePlatform.WebGLPlayer:
                    return "webgl";
                default:
                    // Other platforms use the lower-cased enum name, so WindowsPlayer becomes
                    // "windowsplayer".
                    return Application.platform.ToString().ToLower();
            }
        }

        public static string GenerateFakeVersionForWeb()
        {
            // The value comes from the local clock's Ticks, so the text differs on every call.
            return "v=" + DateTime.Now.Ticks;
        }

        public static void OpenURL(string url)
        {
            Application.OpenURL(url);
        }

        public static string DictionaryToJson(Dictionary<string, object> data)
        {
            return JsonConvert.SerializeObject(data);
        }

        public static string DeepTrace(Dictionary<string, object> data)
        {
            return JsonConvert.SerializeObject(data, Formatting.Indented);
        }

        /// <summary>The amount with thousands separators, e.g. 1,250,000.</summary>
        public static string ToMoneyFormat(this long value)
        {
            // The invariant culture always groups digits with commas, whatever the device's
            // language, so -1250 becomes "-1,250".
            return value.ToString("N0", CultureInfo.InvariantCulture);
        }

        /// <summary>The amount with thousands separators; isShort abbreviates it from a thousand up (1.5K, 2M, 3B).</summary>
        public static string ToQuantityFormat(long value, bool isShort)
        {
            // Negative numbers and anything below 1000 are never shortened.
            if (!isShort || value < 1000) return value.ToMoneyFormat();
            // For example, 1500 gives log10 3.18, divided by 3 is 1.06, so power 1 and "1.5K".
            // 2000000 gives power 2 and "2M". 1500000000000 would give power 4, but the cap at 3
            // holds it there, so the result is "1500B".
            int power = Math.Min(3, (int)Math.Floor(Math.Log10(value) / 3));
            return (value / Math.Pow(1000, power)).ToString("0.#", CultureInfo.InvariantCulture) + "KMB"[power - 1];
        }

        /// <summary>Seconds as HH:MM:SS.</summary>
        public static string GetTimeFormatString(long seconds)
        {
            return Studio.BC.BCUtils.GetTimeFormat((int)seconds);
        }

        public static string GetDeviceUniqueIdentifier()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        public static void ClearAllChild(Transform parent)
        {
            // Destroy takes effect at the end of the frame, so the children are still in the
            // hierarchy while this loop walks them.
            foreach (Transform child in parent)
            {
                UnityEngine.Object.Destroy(child.gameObject);
            }
        }

        /// <summary>Puts the object and all below it on the layer.</summary>
        public static void SetLayer(GameObject go, string layerName)
        {
            int layer = LayerMask.NameToLayer(layerName);
            // Passing true includes inactive children, and the object itself is part of the
            // results. An unknown layer name gives -1 from NameToLayer.
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.layer = layer;
            }
        }

        /// <summary>
        /// A reversible text wrap: the marker prefix followed by Base64 of the UTF-8 bytes XORed
        /// with the repeating key bytes. Decrypt returns unmarked text unchanged, so one read path
        /// handles both plain and wrapped values.
        /// </summary>
        public static class SimpleEncryptDecrypt
        {
            const string Marker = "#BCENC#";
            const string Key = "bc_simple_key";

            public static bool HasEncrypt(string content)
            {
                return content != null && content.StartsWith(Marker, StringComparison.Ordinal);
            }

            public static string Encrypt(string content)
            {
                // Null passes through as null. An empty string becomes just the marker.
                if (content == null) return null;
                return Marker + Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(content)));
            }

            public static string Decrypt(string content)
            {
                if (!HasEncrypt(content)) return content;
                // After the marker the text must be valid Base64, or Convert.FromBase64String
                // throws FormatException.
                return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(content.Substring(Marker.Length))));
            }

            static byte[] Xor(byte[] data)
            {
                // XOR with the same key undoes itself, so Encrypt and Decrypt share this method.
                // It changes the array it is given in place, and both callers pass freshly created
                // arrays.
                var key = Encoding.UTF8.GetBytes(Key);
                for (int i = 0; i < data.Length; i++)
                    data[i] ^= key[i % key.Length];
                return data;
            }
        }

        public static List<object> ToListObject<T>(this List<T> list)
        {
            return Studio.Utility.SUtils.ToListObject(list);
        }
    }
}
