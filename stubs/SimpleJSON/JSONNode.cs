// Stand-in for SimpleJSON as bundled with Unity.UIWidgets (Unity.UIWidgets.external.simplejson): a read-only
// JSON tree over Newtonsoft.Json's JToken, with the members the program calls (Parse, [key], [index], Count,
// foreach, Value, ToString as JSON, conversions from/to string and to int, == against values).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Unity.UIWidgets.external.simplejson
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

    public class JSONNode
    {
        // null when the key or index was not there (a missing node reads like JSON null).
        readonly JToken token;

        JSONNode(JToken token)
        {
            this.token = token;
        }

        public static JSONNode Parse(string aJSON)
        {
            using (var reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
            {
                return new JSONNode(JToken.ReadFrom(reader));
            }
        }

        bool IsNull
        {
            get { return token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined; }
        }

        public JSONNode this[string aKey]
        {
            get
            {
                var obj = token as JObject;
                return new JSONNode(obj == null ? null : obj[aKey]);
            }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                var arr = token as JArray;
                return new JSONNode(arr != null && aIndex >= 0 && aIndex < arr.Count ? arr[aIndex] : null);
            }
        }

        public int Count
        {
            get
            {
                if (token is JArray arr)
                    return arr.Count;
                if (token is JObject obj)
                    return obj.Count;
                return 0;
            }
        }

        // Text of a string, number or bool; JSON text of an object or array; null when missing or null.
        public string Value
        {
            get
            {
                if (IsNull)
                    return null;
                if (token is JValue v)
                {
                    if (v.Type == JTokenType.Boolean)
                        return (bool)v.Value ? "true" : "false";
                    return Convert.ToString(v.Value, CultureInfo.InvariantCulture);
                }
                return token.ToString(Formatting.None);
            }
        }

        // Object members by name, array elements by their index as text.
        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            if (token is JObject obj)
            {
                foreach (var p in obj.Properties())
                    yield return new KeyValuePair<string, JSONNode>(p.Name, new JSONNode(p.Value));
            }
            else if (token is JArray arr)
            {
                for (int i = 0; i < arr.Count; i++)
                    yield return new KeyValuePair<string, JSONNode>(i.ToString(CultureInfo.InvariantCulture), new JSONNode(arr[i]));
            }
        }

        // JSON text: a string comes out quoted.
        public override string ToString()
        {
            return IsNull ? "null" : token.ToString(Formatting.None);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONNode(s == null ? JValue.CreateNull() : new JValue(s));
        }

        public static implicit operator int(JSONNode d)
        {
            double n;
            return d != null && double.TryParse(d.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out n) ? (int)n : 0;
        }

        // A number compares by value (also against a number held as text), anything else by its text;
        // null matches a missing node or JSON null.
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            bool aNull = ReferenceEquals(a, null) || a.IsNull;
            var node = b as JSONNode;
            bool bNull = b == null || (!ReferenceEquals(node, null) && node.IsNull);
            if (aNull || bNull)
                return aNull && bNull;
            if (!ReferenceEquals(node, null))
                return JToken.DeepEquals(a.token, node.token);
            if (b is int || b is long || b is float || b is double || b is decimal || b is short || b is byte)
            {
                double d;
                return double.TryParse(a.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)
                    && d == Convert.ToDouble(b, CultureInfo.InvariantCulture);
            }
            return a.Value == Convert.ToString(b, CultureInfo.InvariantCulture);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return IsNull ? 0 : Value.GetHashCode();
        }
    }
}
