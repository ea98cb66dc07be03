// Stand-in for Unity's prefab assets: builds an inert template GameObject tree from a Resources JSON file (engine not available here).
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine;

// Prefab JSON: {"name", "active", "tag", "layer", "components": [{"type": "TypeName", field: value...}], "children": [...]}.
// A field referring to an object of the prefab holds its path from the root ("" = root, "A/B" = child,
// "A/B#Type" = that object's component of Type, for fields typed Object or a base class);
// "res:Path" loads another asset from Resources; art types get a blank placeholder named after the value.
internal static class Prefabs
{
    internal static GameObject Build(JsonElement root, string fileName)
    {
        var pending = new List<(object target, JsonElement json)>();
        var go = BuildNode(root, null, fileName, pending);
        Transform rootT = go.m_Transform;
        JsonIO.ObjectResolver resolver = (type, value) => Resolve(type, value, rootT);
        foreach (var (target, json) in pending) JsonIO.Fill(target, json, resolver, true);
        return go;
    }

    static GameObject BuildNode(JsonElement node, Transform parent, string defaultName, List<(object, JsonElement)> pending)
    {
        string name = node.TryGetProperty("name", out var n) && n.ValueKind == JsonValueKind.String ? n.GetString() : defaultName ?? "GameObject";
        var go = new GameObject(name, false);
        if (node.TryGetProperty("active", out var a)) go.m_ActiveSelf = a.ValueKind != JsonValueKind.False;
        if (node.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
        if (node.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
        if (parent != null) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }

        if (node.TryGetProperty("components", out var comps) && comps.ValueKind == JsonValueKind.Array)
        {
            foreach (var c in comps.EnumerateArray())
            {
                string typeName = c.TryGetProperty("type", out var tn) ? tn.GetString() : null;
                Type type = TypeFinder.Find(typeName);
                if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                {
                    Debug.LogError($"Prefab '{defaultName ?? name}': unknown component type '{typeName}' on '{name}'");
                    continue;
                }
                Component comp;
                if (typeof(Transform).IsAssignableFrom(type))
                {
                    if (type == typeof(RectTransform) && !(go.m_Transform is RectTransform)) EngineCore.ReplaceTransform(go);
                    comp = go.m_Transform;
                }
                else comp = EngineCore.CreateComponent(go, type);
                pending.Add((comp, c));
            }
            // components that a listed one requires, as the editor would have added them
            foreach (var comp in go.m_Components.ToArray())
                foreach (RequireComponent rc in comp.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                    if (rc.m_Type0 is Type req && !req.IsAbstract && go.GetComponent(req) == null)
                    {
                        if (req == typeof(RectTransform)) EngineCore.ReplaceTransform(go);
                        else if (!typeof(Transform).IsAssignableFrom(req)) EngineCore.CreateComponent(go, req);
                    }
        }
        if (node.TryGetProperty("children", out var children) && children.ValueKind == JsonValueKind.Array)
            foreach (var child in children.EnumerateArray()) BuildNode(child, go.m_Transform, null, pending);
        return go;
    }

    static Object Resolve(Type type, JsonElement value, Transform root)
    {
        if (value.ValueKind != JsonValueKind.String) return null;
        string s = value.GetString();
        if (s.StartsWith("res:")) return Resources.Load(s.Substring(4), type);
        if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
        {
            // "path" or "path#ComponentType" (to pick a component for a field typed Object or a base type)
            int hash = s.IndexOf('#');
            string path = hash < 0 ? s : s.Substring(0, hash);
            Type want = hash < 0 ? type : TypeFinder.Find(s.Substring(hash + 1)) ?? type;
            Transform t = path.Length == 0 ? root : root.Find(path);
            if (t == null) { Debug.LogWarning($"Prefab '{root.name}': no object at path '{path}'"); return null; }
            if (typeof(GameObject).IsAssignableFrom(want) || want == typeof(Object)) return t.gameObject;
            return t.gameObject.GetComponent(want);
        }
        return AssetResolver(type, value);
    }

    // References from assets (ScriptableObjects) and art fields: Resources.Load of the value (art without a file is a placeholder).
    internal static Object AssetResolver(Type type, JsonElement value)
    {
        if (value.ValueKind != JsonValueKind.String) return null;
        string s = value.GetString();
        if (s.StartsWith("res:")) s = s.Substring(4);
        if (s.Length == 0) return null;
        return Resources.Load(s, type);
    }
}
