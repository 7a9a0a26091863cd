/*
 * Writes dictionaries, lists and scalars to a JsonWriter, choosing each value's shape by
 * converting it to a JToken and checking the token's type. Objects go to WriteObject, which
 * applies the chosen null handling to its own entries only, and arrays go to WriteArray; both call
 * back into WriteValue for each member.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace syntax.Seriazable
{
    public static class JTokenWriter
    {
        /// <summary>
        /// WriteObject checks only IgnoreElement and ConvertToEmtpyString, so None and LeaveAsNull
        /// both write a JSON null.
        /// </summary>
        public enum NullValueHandlingMode
        {
            None,
            IgnoreElement,
            LeaveAsNull,
            ConvertToEmtpyString
        }

        public static void WriteValue(JsonWriter writer, object value, NullValueHandlingMode nullValueHandling = NullValueHandlingMode.None)
        {
            // The token is built only to classify the value, and every branch writes the original
            // value rather than the token.
            JToken jToken = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            switch (jToken.Type)
            {
                case JTokenType.Object:
                    WriteObject(writer, value, nullValueHandling);
                    return;
                case JTokenType.Array:
                    WriteArray(writer, value);
                    return;
                default:
                    writer.WriteValue(value);
                    return;
            }
        }

        /// <summary>
        /// The value is read as an IDictionary&lt;string, object&gt;, or else converted through a
        /// JObject into one, and written as one property per entry, in its enumeration order.
        /// </summary>
        public static void WriteObject(JsonWriter writer, object value, NullValueHandlingMode nullValueHandling = NullValueHandlingMode.None)
        {
            writer.WriteStartObject();
            IDictionary<string, object> dictionary = value as IDictionary<string, object> ?? JObject.FromObject(value).ToObject<Dictionary<string, object>>();

            foreach (KeyValuePair<string, object> item in dictionary)
            {
                object entryValue = item.Value;

                // With IgnoreElement, {a:null,b:1} is written as {"b":1}, and with
                // ConvertToEmtpyString it is written as {"a":"","b":1}.
                if (entryValue == null)
                {
                    if (nullValueHandling == NullValueHandlingMode.IgnoreElement)
                    {
                        continue;
                    }
                    if (nullValueHandling == NullValueHandlingMode.ConvertToEmtpyString)
                    {
                        entryValue = string.Empty;
                    }
                }

                writer.WritePropertyName(item.Key);

                // Nested values are written with mode None, so nulls inside child objects or
                // arrays stay null whatever mode the caller chose.
                WriteValue(writer, entryValue, NullValueHandlingMode.None);
            }
            writer.WriteEndObject();
        }

        public static void WriteArray(JsonWriter writer, object value)
        {
            writer.WriteStartArray();
            System.Collections.IEnumerable enumerable = value as System.Collections.IEnumerable;

            foreach (object item in enumerable)
            {
                WriteValue(writer, item);
            }
            writer.WriteEndArray();
        }
    }
}
