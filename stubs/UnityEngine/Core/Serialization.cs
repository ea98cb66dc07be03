// Stand-in for Unity's serializer rules: which fields are serialized, and type lookup by name (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

internal static class SerializedFields
{
    static readonly Dictionary<Type, FieldInfo[]> s_Cache = new();

    // Engine types (namespace UnityEngine*) keep their state in any field, as native components do;
    // script types follow Unity's rule: public or [SerializeField], not [NonSerialized], of a serializable type.
    static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);

    internal static FieldInfo[] Of(Type type)
    {
        if (s_Cache.TryGetValue(type, out var fields)) return fields;
        var chain = new List<Type>();
        for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
        fields = chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsLiteral
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || IsEngineType(f.DeclaringType))
                        && IsSerializableType(f.FieldType, 0))
            .ToArray();
        s_Cache[type] = fields;
        return fields;
    }

    internal static Type ElementType(Type t)
    {
        if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
        return null;
    }

    internal static bool IsSerializableType(Type t, int depth)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
        if (typeof(Object).IsAssignableFrom(t)) return true;
        if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsByRef || t == typeof(object) || t.IsInterface || t.IsAbstract) return false;
        var e = ElementType(t);
        if (e != null) return depth == 0 && IsSerializableType(e, depth + 1);
        if (t.IsGenericTypeDefinition || typeof(IEnumerable).IsAssignableFrom(t) && t != typeof(string)) return false;
        // Every value type in a UnityEngine namespace counts as serializable here, while Unity
        // serializes only its built-in structs such as Vector3, Color and Rect.
        if (t.IsValueType && IsEngineType(t)) return true;
        return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
    }

    internal static object New(Type t)
    {
        if (t == typeof(string)) return "";
        if (t.IsValueType) return Activator.CreateInstance(t);
        try { return Activator.CreateInstance(t, true); }
        catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
    }
}

internal static class TypeFinder
{
    static readonly Dictionary<string, Type> s_Cache = new();
    static bool s_LoadedReferences;

    // A type by simple or full name in the loaded assemblies; UnityEngine.Object types win a tie.
    internal static Type Find(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        if (s_Cache.TryGetValue(name, out var t) && t != null) return t;
        t = Search(name);
        if (t == null && !s_LoadedReferences)
        {
            s_LoadedReferences = true;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
                foreach (var r in a.GetReferencedAssemblies())
                    try { AppDomain.CurrentDomain.Load(r); } catch { }
            t = Search(name);
        }
        s_Cache[name] = t;
        return t;
    }
    static Type Search(string name)
    {
        Type best = null;
        foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
            foreach (var t in types)
            {
                if (t.FullName != name && t.Name != name && t.FullName?.Replace('+', '.') != name) continue;
                if (best == null || (typeof(Object).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(best))) best = t;
                if (t.FullName == name) return t;
            }
        }
        return best;
    }
}
