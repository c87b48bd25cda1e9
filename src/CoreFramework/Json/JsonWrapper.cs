/*
 * Converts JSON text to and from plain .NET objects with System.Text.Json. Deserialize parses
 * text, and ToObject walks the parsed document into dictionaries, lists and scalars. Serialize
 * walks an object graph recursively through Write. The As helpers read loosely typed values back
 * with the invariant culture. On bad input they fall back to zero, false, null or
 * DateTime.MinValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace CoreFramework.Json
{
    /// <summary>
    /// JSON text to and from plain objects: objects become Dictionary&lt;string, object&gt;, arrays
    /// List&lt;object&gt;, integers long, other numbers double.
    /// </summary>
    public static class JsonWrapper
    {
        public static object Deserialize(string json)
        {
            // Null or empty text gives null without parsing; any other invalid text throws
            // JsonException from JsonDocument.Parse.
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                // ToObject copies everything out while the document is still alive, because
                // JsonElement values are valid only until it is disposed.
                return ToObject(document.RootElement);
            }
        }

        public static Dictionary<string, object> DeserializeDictionary(string json)
        {
            // Invalid JSON throws here. Valid JSON that is not an object, such as "[1]", gives
            // null.
            return AsDictionary(Deserialize(json));
        }

        public static string Serialize(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The writer is disposed, which flushes it, before the stream's bytes are read.
                // Reading inside this block could return incomplete output.
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
                {
                    Write(writer, value);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static object GetValue(Dictionary<string, object> dict, string key)
        {
            object value;
            // A null dictionary, a null key and an absent key all give null, so a stored null
            // looks the same as a missing key.
            if (dict != null && key != null && dict.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        public static object GetValueOrDefault(Dictionary<string, object> dict, string key, object defaultValue)
        {
            object value;
            // Unlike GetValue, a key that is present but holds null also gives the default.
            if (dict != null && key != null && dict.TryGetValue(key, out value) && value != null)
            {
                return value;
            }
            return defaultValue;
        }

        public static int AsInt(object value)
        {
            if (value == null)
            {
                return 0;
            }
            if (value is string)
            {
                int parsed;
                // Strings are parsed as invariant integers, so "12" gives 12, but "12.5" or "abc"
                // gives 0.
                return int.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) ? parsed : 0;
            }
            // Other values go through Convert: a long 5 gives 5, a double 2.6 rounds to 3, and a
            // value outside int range throws OverflowException.
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static float AsFloat(object value)
        {
            if (value == null)
            {
                return 0f;
            }
            if (value is string)
            {
                float parsed;
                // "1.5" gives 1.5 whatever the machine's culture; text that doesn't parse gives 0.
                return float.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : 0f;
            }
            return Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        public static bool AsBool(object value)
        {
            if (value == null)
            {
                return false;
            }
            if (value is string)
            {
                bool parsed;
                // Only text that bool.TryParse accepts, such as "true" or "False", can give true;
                // any other text is false.
                return bool.TryParse((string)value, out parsed) && parsed;
            }
            // Numbers convert as nonzero meaning true, so a long 2 gives true.
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public static string AsString(object value)
        {
            if (value == null)
            {
                return null;
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static DateTime AsDateTime(object value)
        {
            if (value is DateTime)
            {
                return (DateTime)value;
            }
            DateTime parsed;
            // The value is turned into text and parsed, and RoundtripKind keeps the kind carried
            // by round-trip ("o") text such as the text Write produces.
            if (value != null && DateTime.TryParse(AsString(value), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out parsed))
            {
                return parsed;
            }
            // Null or unparsable values give DateTime.MinValue rather than throwing.
            return DateTime.MinValue;
        }

        public static Dictionary<string, object> AsDictionary(object value, bool assert = false)
        {
            Dictionary<string, object> dict = value as Dictionary<string, object>;
            // A string holding a JSON object is parsed, so a dictionary stored as text still reads
            // as a dictionary. Invalid JSON inside the string gives null.
            if (dict == null && value is string)
            {
                try
                {
                    dict = Deserialize((string)value) as Dictionary<string, object>;
                }
                catch (JsonException)
                {
                }
            }
            // assert only adds an error line to the log; null is still returned.
            if (dict == null && assert)
            {
                Debug.LogError("JsonWrapper: value is not a dictionary");
            }
            return dict;
        }

        static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        // If a property name appears twice, the later value replaces the earlier
                        // one.
                        dict[property.Name] = ToObject(property.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long integer;
                    // Whole numbers within long range stay long, so 3 gives long 3, while 3.5 or
                    // 1e30 give a double.
                    if (element.TryGetInt64(out integer))
                    {
                        return integer;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                // Null, and any kind not matched above, become null.
                default:
                    return null;
            }
        }

        static void Write(Utf8JsonWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
            }
            else if (value is string)
            {
                writer.WriteStringValue((string)value);
            }
            else if (value is bool)
            {
                writer.WriteBooleanValue((bool)value);
            }
            else if (value is DateTime)
            {
                writer.WriteStringValue(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
            }
            else if (value is float || value is double || value is decimal)
            {
                // All floating types are written as double, so a decimal can lose precision.
                writer.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            else if (value is Enum)
            {
                // This check comes before the IConvertible one: enums are IConvertible and would
                // otherwise be written as numbers.
                writer.WriteStringValue(value.ToString());
            }
            else if (value is IConvertible && !(value is char))
            {
                // The convertibles that are left, the integer types, are written as long. This
                // check must stay after the string, bool, DateTime and floating checks, which are
                // IConvertible too. A char skips it and reaches the ToString case at the end.
                writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            else if (value is ISerializable)
            {
                // An ISerializable is replaced by what its Serialize returns, which is written
                // recursively, so it may produce an object, an array or a scalar.
                Write(writer, ((ISerializable)value).Serialize());
            }
            else if (value is IDictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    // Keys are written as invariant text, so an int key 5 becomes the property
                    // "5".
                    writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IEnumerable)
            {
                // This is reached only after the IDictionary check, because dictionaries are
                // enumerable too; any other enumerable becomes an array.
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value)
                {
                    Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else
            {
                // Anything else is written as the text of its ToString.
                writer.WriteStringValue(value.ToString());
            }
        }
    }
}
