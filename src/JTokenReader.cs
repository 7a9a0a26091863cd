/*
 * Turns a Newtonsoft JsonReader stream into plain .NET values: objects become Dictionary<string,
 * object>, arrays become List<object>, and scalars are returned as the reader's Value. ReadValue
 * classifies the current token and hands containers to ReadObject or ReadArray, which advance the
 * reader themselves and recurse through ReadValue for each member. The reader must already sit on
 * the value's first token, and after a container is read it sits on that container's closing
 * token.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System;

namespace syntax.Seriazable
{
    public static class JTokenReader
    {
        /// <summary>
        /// Entry point that reads the single value starting at the reader's current token.
        /// </summary>
        public static object ReadJson(JsonReader reader, bool throwExceptionOnUnknownType = true, bool caseSensitive = false)
        {
            return ReadValue(reader, throwExceptionOnUnknownType, !caseSensitive);
        }

        public static object ReadValue(JsonReader reader, bool throwExceptionOnUnknownType = true, bool caseInsensitive = false)
        {
            // Comments before a value are skipped, and input that ends while only comments remain
            // has no value, so reading fails.
            while (reader.TokenType == JsonToken.Comment)
            {
                if (!reader.Read())
                {
                    throw new JsonSerializationException("Unexpected Token when converting IDictionary<string, object>");
                }
            }

            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    return ReadObject(reader, throwExceptionOnUnknownType, caseInsensitive);
                case JsonToken.StartArray:
                    return ReadArray(reader, throwExceptionOnUnknownType, caseInsensitive);
                case JsonToken.Integer:
                case JsonToken.Float:
                case JsonToken.String:
                case JsonToken.Boolean:
                case JsonToken.Undefined:
                case JsonToken.Null:
                case JsonToken.Date:
                case JsonToken.Bytes:
                    // Scalar tokens are returned as the reader already parsed them, so a JSON null
                    // yields null.
                    return reader.Value;
                default:
                    // Any other token here, such as a closing bracket or a property name, either
                    // throws or, when throwing is turned off, is returned as its raw reader value.
                    if (throwExceptionOnUnknownType)
                    {
                        throw new JsonSerializationException($"Unexpected token when converting IDictionary<string, object>: {reader.TokenType}");
                    }
                    else
                    {
                        return reader.Value;
                    }
            }
        }

        public static object ReadArray(JsonReader reader, bool throwExceptionOnUnknownType = true, bool caseInsensitive = false)
        {
            IList<object> list = new List<object>();

            // Each Read moves to the next element, and a nested object or array is fully consumed
            // by ReadValue before the loop reads again.
            while (reader.Read())
            {
                switch (reader.TokenType)
                {
                    case JsonToken.EndArray:
                        return list;
                    case JsonToken.Comment:
                        break;
                    default:
                        list.Add(ReadValue(reader, caseInsensitive: caseInsensitive, throwExceptionOnUnknownType: throwExceptionOnUnknownType));
                        break;
                }
            }

            throw new JsonSerializationException("Unexpected end when reading IDictionary<string, object>");
        }

        public static object ReadObject(JsonReader reader, bool throwExceptionOnUnknownType = true, bool caseInsensitive = false)
        {
            // When caseInsensitive is set, keys are compared with OrdinalIgnoreCase, so "Id" and
            // "id" map to the same entry.
            Dictionary<string, object> dictionary = caseInsensitive ? new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) : new Dictionary<string, object>();

            while (reader.Read())
            {
                switch (reader.TokenType)
                {
                    case JsonToken.PropertyName:
                        string key = reader.Value.ToString();

                        // The reader must step from the property name onto its value before
                        // ReadValue can classify it.
                        if (!reader.Read())
                        {
                            throw new JsonSerializationException("Unexpected end when reading IDictionary<string, object>");
                        }

                        // Indexer assignment lets a repeated key overwrite without error, so the
                        // last occurrence wins: {"a":1,"a":2} gives a = 2.
                        dictionary[key] = ReadValue(reader, caseInsensitive: caseInsensitive, throwExceptionOnUnknownType: throwExceptionOnUnknownType);
                        break;
                    case JsonToken.EndObject:
                        return dictionary;
                    case JsonToken.Comment:
                        break;
                }
            }

            throw new JsonSerializationException("Unexpected end when reading IDictionary<string, object>");
        }
    }
}
