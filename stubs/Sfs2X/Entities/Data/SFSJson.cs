// Stand-in for the SmartFoxServer 2X client (Sfs2X): the JSON form of SFSObject/SFSArray on the stand-in wire.
using System;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Sfs2X.Entities.Data
{
    internal static class SFSJson
    {
        internal static readonly JsonWriterOptions Options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        internal static string ToJson(object value)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, Options)) Write(writer, value);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        internal static void Write(Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                case null: writer.WriteNullValue(); break;
                case bool b: writer.WriteBooleanValue(b); break;
                case int i: writer.WriteNumberValue(i); break;
                case long l: writer.WriteNumberValue(l); break;
                case float f: writer.WriteNumberValue(f); break;
                case double d: writer.WriteNumberValue(d); break;
                case string s: writer.WriteStringValue(s); break;
                case int[] ints:
                    writer.WriteStartArray();
                    foreach (var i in ints) writer.WriteNumberValue(i);
                    writer.WriteEndArray();
                    break;
                case SFSObject o:
                    writer.WriteStartObject();
                    foreach (var pair in o.Values)
                    {
                        writer.WritePropertyName(pair.Key);
                        Write(writer, pair.Value);
                    }
                    writer.WriteEndObject();
                    break;
                case SFSArray a:
                    writer.WriteStartArray();
                    foreach (var item in a.Values) Write(writer, item);
                    writer.WriteEndArray();
                    break;
                default: throw new ArgumentException("SFSObject cannot hold a " + value.GetType().Name);
            }
        }

        internal static SFSObject ReadObject(JsonElement element)
        {
            var o = new SFSObject();
            foreach (var property in element.EnumerateObject()) o.Values[property.Name] = Read(property.Value);
            return o;
        }

        internal static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object: return ReadObject(element);
                case JsonValueKind.Array:
                    var a = new SFSArray();
                    foreach (var item in element.EnumerateArray()) a.Values.Add(Read(item));
                    return a;
                case JsonValueKind.String: return element.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                // Numbers come back as int, else long, else double, so a long or float written
                // here may be read back as another type. The real client's binary data keeps each
                // value's type.
                case JsonValueKind.Number:
                    int i;
                    if (element.TryGetInt32(out i)) return i;
                    long l;
                    if (element.TryGetInt64(out l)) return l;
                    return element.GetDouble();
                default: return null;
            }
        }
    }
}
