// Stand-in for Unity's UnityEngine.JsonUtility, on System.Text.Json (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine;

public static class JsonUtility
{
    public static string ToJson(object obj) => ToJson(obj, false);
    public static string ToJson(object obj, bool prettyPrint)
    {
        if (obj == null) return "";
        using var stream = new MemoryStream();
        using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            JsonIO.WriteObject(w, obj, 0);
        return System.Text.Encoding.UTF8.GetString(stream.ToArray());
    }

    public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
    public static object FromJson(string json, Type type)
    {
        if (string.IsNullOrEmpty(json)) return null;
        if (type == null) throw new ArgumentNullException(nameof(type));
        if (typeof(Object).IsAssignableFrom(type))
            throw new ArgumentException($"Cannot deserialize JSON to new instances of type '{type.Name}.'");
        object obj = SerializedFields.New(type);
        using (var doc = Parse(json)) obj = JsonIO.Fill(obj, doc.RootElement, null, false);
        return obj;
    }
    public static void FromJsonOverwrite(string json, object objectToOverwrite)
    {
        if (string.IsNullOrEmpty(json)) return;
        if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
        using var doc = Parse(json);
        JsonIO.Fill(objectToOverwrite, doc.RootElement, null, false);
    }
    static JsonDocument Parse(string json)
    {
        try
        {
            var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true });
            if (doc.RootElement.ValueKind != JsonValueKind.Object) { doc.Dispose(); throw new ArgumentException("JSON must represent an object type."); }
            return doc;
        }
        catch (JsonException) { throw new ArgumentException("JSON parse error: Invalid value."); }
    }
}

// Reading and writing serialized fields as JSON; shared by JsonUtility, Resources (assets, prefabs) and the host.
internal static class JsonIO
{
    // Resolves a JSON value that stands for a UnityEngine.Object of the given type (null: JsonUtility's rule).
    internal delegate Object ObjectResolver(Type type, JsonElement value);

    internal static void WriteObject(Utf8JsonWriter w, object obj, int depth)
    {
        if (obj is ISerializationCallbackReceiver r) r.OnBeforeSerialize();
        w.WriteStartObject();
        if (obj != null && depth <= 10)
            foreach (var f in SerializedFields.Of(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth + 1);
            }
        w.WriteEndObject();
    }

    static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
    {
        if (typeof(Object).IsAssignableFrom(t))
        {
            w.WriteStartObject(); w.WriteNumber("instanceID", v is Object o && o != null ? o.GetInstanceID() : 0); w.WriteEndObject();
            return;
        }
        if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
        if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
        if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
        if (t == typeof(char)) { w.WriteNumberValue((char)v); return; }
        if (t == typeof(float)) { WriteFloat(w, (float)v); return; }
        if (t == typeof(double)) { w.WriteNumberValue((double)v); return; }
        if (t == typeof(ulong)) { w.WriteNumberValue((ulong)v); return; }
        if (t.IsPrimitive || t == typeof(decimal)) { w.WriteNumberValue(Convert.ToDecimal(v)); return; }
        var elem = SerializedFields.ElementType(t);
        if (elem != null)
        {
            w.WriteStartArray();
            if (v != null) foreach (var item in (IList)v) WriteValue(w, item, elem, depth);
            w.WriteEndArray();
            return;
        }
        WriteObject(w, v ?? (depth <= 10 ? SerializedFields.New(t) : null), depth);
    }
    static void WriteFloat(Utf8JsonWriter w, float f)
    {
        if (float.IsNaN(f) || float.IsInfinity(f)) w.WriteNumberValue(0);
        else w.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture));
    }

    // Sets obj's serialized fields from a JSON object; with allowProperties, public settable properties too.
    internal static object Fill(object obj, JsonElement json, ObjectResolver resolver, bool allowProperties)
    {
        if (json.ValueKind != JsonValueKind.Object) return obj;
        var type = obj.GetType();
        var fields = SerializedFields.Of(type);
        foreach (var p in json.EnumerateObject())
        {
            FieldInfo field = Array.Find(fields, f => f.Name == p.Name);
            if (field != null)
            {
                try { field.SetValue(obj, ReadValue(p.Value, field.FieldType, field.GetValue(obj), resolver, allowProperties)); }
                catch (Exception e) { Debug.LogWarning($"{type.Name}.{p.Name}: {e.Message}"); }
                continue;
            }
            var prop = allowProperties ? type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public) : null;
            if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0)
                try { prop.SetValue(obj, ReadValue(p.Value, prop.PropertyType, prop.CanRead ? prop.GetValue(obj) : null, resolver, true)); }
                catch (Exception e) { Debug.LogWarning($"{type.Name}.{p.Name}: {e.InnerException?.Message ?? e.Message}"); }
            else if (allowProperties && p.Name != "type") Debug.LogWarning($"{type.Name} has no field or property '{p.Name}'");
        }
        if (obj is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
        return obj;
    }

    internal static object ReadValue(JsonElement e, Type t, object existing, ObjectResolver resolver, bool lenient)
    {
        if (typeof(Object).IsAssignableFrom(t))
        {
            if (resolver != null) return resolver(t, e);
            if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("instanceID", out var id) && id.TryGetInt32(out int iid) && iid != 0)
                return EngineCore.s_Objects.Find(o => o.GetInstanceID() == iid && t.IsInstanceOfType(o));
            return null;
        }
        if (t == typeof(string))
            return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? "" : e.GetRawText();
        if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
        if (t.IsEnum)
        {
            if (e.ValueKind == JsonValueKind.String && !long.TryParse(e.GetString(), out _)) return Enum.Parse(t, e.GetString(), true);
            return Enum.ToObject(t, Convert.ToInt64(Number(e)));
        }
        if (t.IsPrimitive || t == typeof(decimal))
            return t == typeof(char) ? (object)(char)Number(e) : Convert.ChangeType(Number(e), t, CultureInfo.InvariantCulture);

        var elem = SerializedFields.ElementType(t);
        if (elem != null)
        {
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
            if (e.ValueKind == JsonValueKind.Array)
                foreach (var item in e.EnumerateArray()) list.Add(ReadValue(item, elem, null, resolver, lenient));
            if (!t.IsArray) return list;
            var arr = Array.CreateInstance(elem, list.Count);
            list.CopyTo(arr, 0);
            return arr;
        }
        object target = existing ?? SerializedFields.New(t);
        if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? target : null;
        return Fill(target, e, resolver, lenient);
    }

    static double Number(JsonElement e) => e.ValueKind == JsonValueKind.Number ? e.GetDouble()
        : e.ValueKind == JsonValueKind.String && double.TryParse(e.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
}
