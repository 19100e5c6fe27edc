// Stand-in for the Unity engine: JsonUtility (public and [SerializeField] fields of [Serializable] types, as Unity's serializer picks them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            using (doc)
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                // Any type is created through Activator here, including MonoBehaviour and
                // ScriptableObject subclasses, which Unity's FromJson refuses with an
                // ArgumentException.
                return (T)ReadObject(doc.RootElement, typeof(T), null);
            }
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            return chain.SelectMany(c => c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Supported(f.FieldType, true));
        }

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        static bool Supported(Type t, bool collectionAllowed)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return t != typeof(IntPtr) && t != typeof(UIntPtr) && t != typeof(char);
            var e = ElementType(t);
            if (e != null) return collectionAllowed && (!t.IsArray || t.IsSZArray) && Supported(e, false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition && !(t.Namespace ?? "").StartsWith("System");
        }

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (var f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(obj), depth);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, Type t, object v, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t == typeof(float) || t == typeof(double))
            {
                string s = t == typeof(float) ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : ((double)v).ToString("R", CultureInfo.InvariantCulture);
                w.WriteRawValue(s.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? s + ".0" : s, true);
            }
            else if (t.IsPrimitive || t.IsEnum) w.WriteRawValue(Convert.ToString(t.IsEnum ? Convert.ChangeType(v, Enum.GetUnderlyingType(t)) : v, CultureInfo.InvariantCulture));
            else if (ElementType(t) is Type e)
            {
                w.WriteStartArray();
                if (v != null) foreach (var item in (IEnumerable)v) WriteValue(w, e, item, depth);
                w.WriteEndArray();
            }
            else if (v == null && depth >= 10) { w.WriteStartObject(); w.WriteEndObject(); }
            else WriteObject(w, v ?? Activator.CreateInstance(t, true), depth + 1);
        }

        static object ReadObject(JsonElement el, Type t, object into)
        {
            object obj = into ?? Activator.CreateInstance(t, true);
            var fields = Fields(t).ToDictionary(f => f.Name);
            foreach (var p in el.EnumerateObject())
                if (fields.TryGetValue(p.Name, out var f) && TryRead(p.Value, f.FieldType, f.GetValue(obj), out var v)) f.SetValue(obj, v);
            return obj;
        }

        static bool TryRead(JsonElement el, Type t, object current, out object value)
        {
            value = null;
            var k = el.ValueKind;
            if (t == typeof(string))
            {
                if (k == JsonValueKind.String) value = el.GetString();
                else if (k != JsonValueKind.Null) value = el.GetRawText();
                return k != JsonValueKind.Object && k != JsonValueKind.Array;
            }
            if (t == typeof(bool)) { value = k == JsonValueKind.True; return k == JsonValueKind.True || k == JsonValueKind.False; }
            if (t.IsPrimitive || t.IsEnum)
            {
                if (k != JsonValueKind.Number) return false;
                if (t == typeof(float)) value = (float)el.GetDouble();
                else if (t == typeof(double)) value = el.GetDouble();
                else
                {
                    long l = el.TryGetInt64(out var n) ? n : (long)el.GetDouble();
                    value = t.IsEnum ? Enum.ToObject(t, l) : Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
                }
                return true;
            }
            if (ElementType(t) is Type e)
            {
                if (k != JsonValueKind.Array) return false;
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                foreach (var item in el.EnumerateArray()) list.Add(TryRead(item, e, null, out var v) ? v : e.IsValueType ? Activator.CreateInstance(e) : e == typeof(string) ? "" : Activator.CreateInstance(e, true));
                if (t.IsArray) { var arr = Array.CreateInstance(e, list.Count); list.CopyTo(arr, 0); value = arr; }
                else value = list;
                return true;
            }
            if (k != JsonValueKind.Object) return false;
            value = ReadObject(el, t, current);
            return true;
        }
    }
}
