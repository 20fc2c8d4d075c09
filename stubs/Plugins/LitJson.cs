// Stands in for LitJson (JsonMapper.ToObject and JsonData), parsing with System.Text.Json.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace LitJson
{
    public class JsonException : Exception
    {
        public JsonException(string message, Exception inner) : base(message, inner) { }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;   // StoreLoad parses the empty text its CutOut gives for an answer without JSON
            try { return new JsonData(JsonNode.Parse(json)); }
            catch (System.Text.Json.JsonException e) { throw new JsonException("Invalid JSON: " + e.Message, e); }
        }
    }

    public class JsonData
    {
        private readonly JsonNode node;

        internal JsonData(JsonNode node) { this.node = node; }

        public JsonData this[string key]
        {
            get
            {
                if (node is JsonObject o && o.TryGetPropertyValue(key, out JsonNode value)) return new JsonData(value);
                throw new KeyNotFoundException("No member \"" + key + "\" in " + this);
            }
        }

        public JsonData this[int index]
        {
            get
            {
                if (node is JsonArray a) return new JsonData(a[index]);
                throw new InvalidOperationException("Not an array: " + this);
            }
        }

        public int Count
        {
            get
            {
                if (node is JsonArray a) return a.Count;
                if (node is JsonObject o) return o.Count;
                throw new InvalidOperationException("Neither an array nor an object: " + this);
            }
        }

        /// <summary>
        /// Arrays and objects give their JSON text here, where LitJson gives the words "JsonData
        /// array" or "JsonData object"; booleans give "true", not LitJson's "True".
        /// </summary>
        public override string ToString()
        {
            if (node == null) return "null";
            if (node is JsonValue v && v.TryGetValue(out string s)) return s;
            return node.ToJsonString();
        }
    }
}
