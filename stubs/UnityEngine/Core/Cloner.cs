// Stand-in for Unity's Object.Instantiate: clones a GameObject tree and its serialized fields (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

internal static class Cloner
{
    internal static Object Instantiate(Object original, Transform parent)
    {
        if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        if (!(original is GameObject) && !(original is Component))
        {
            var copy = (Object)SerializedFields.New(original.GetType());
            var map = new Dictionary<Object, Object> { [original] = copy };
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject so) EngineCore.AwakeScriptable(so);
            return copy;
        }

        GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;
        var mapping = new Dictionary<Object, Object>();
        GameObject clone = CloneTree(srcGo, mapping);
        clone.name = srcGo.name + "(Clone)";
        foreach (var kv in mapping) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, mapping);

        // inside the parent it keeps its local values; without one it takes the original's world values
        Transform t = clone.m_Transform, src = srcGo.m_Transform;
        if (parent != null)
        {
            t.m_Parent = parent;
            parent.m_Children.Add(t);
        }
        else { t.m_LocalPosition = src.position; t.m_LocalRotation = src.rotation; }

        bool inScene = parent == null || parent.gameObject.m_InScene;
        EngineCore.SetInScene(clone, inScene);
        if (clone.IsLive) EngineCore.Activate(clone);
        return mapping[original];
    }

    // Builds the objects and components (no messages yet), recording original -> clone.
    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
    {
        var go = new GameObject(src.name, false) { layer = src.layer, tag = src.tag };
        go.m_ActiveSelf = src.m_ActiveSelf;
        map[src] = go;
        foreach (var c in src.m_Components)
        {
            if (c.m_Destroyed) continue;
            if (c is Transform)
            {
                if (c is RectTransform) EngineCore.ReplaceTransform(go);
                map[c] = go.m_Transform;
                continue;
            }
            map[c] = EngineCore.CreateComponent(go, c.GetType());
        }
        foreach (var child in src.m_Transform.m_Children)
        {
            var cg = CloneTree(child.gameObject, map);
            cg.m_Transform.m_Parent = go.m_Transform;
            go.m_Transform.m_Children.Add(cg.m_Transform);
        }
        return go;
    }

    internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
    {
        foreach (var f in SerializedFields.Of(src.GetType()))
            f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 0));
    }

    static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
    {
        if (value == null) return null;
        if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
        if (value is string || type.IsPrimitive || type.IsEnum) return value;
        var elem = SerializedFields.ElementType(type);
        if (elem != null)
        {
            var src = (IList)value;
            if (type.IsArray)
            {
                var arr = Array.CreateInstance(elem, src.Count);
                for (int i = 0; i < src.Count; i++) arr.SetValue(CopyValue(src[i], elem, map, depth + 1), i);
                return arr;
            }
            var list = (IList)Activator.CreateInstance(type);
            foreach (var item in src) list.Add(CopyValue(item, elem, map, depth + 1));
            return list;
        }
        // Past ten levels of nesting, the stub returns the original's own object, so the clone and
        // the original share it. Unity's serializer stops at its depth limit of ten instead.
        if (depth > 10) return value;
        if (type.IsValueType && SerializedFields.Of(type).Length == 0) return value;   // boxed copy
        var copy = type.IsValueType ? Activator.CreateInstance(type) : SerializedFields.New(value.GetType());
        foreach (var f in SerializedFields.Of(value.GetType()))
            f.SetValue(copy, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
        return copy;
    }
}
