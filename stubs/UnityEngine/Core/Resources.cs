// Stand-in for Unity's UnityEngine.Resources: assets and prefabs are JSON files under Resources/ next to the program (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine;

public static class Resources
{
    static readonly Dictionary<string, Object> s_Assets = new();
    static readonly Dictionary<(Type, string), Object> s_Placeholders = new Dictionary<(Type, string), Object>();

    // Resources/<path>.json, read once: a ScriptableObject (or other asset) filled like JsonUtility, or a prefab
    // (inert template) for GameObject and component types; a component type gets the prefab root's component.
    // Art (Sprite, Font, AudioClip, Texture2D...) with no file is a blank placeholder named after the file.
    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    public static Object Load(string path) => Load(path, typeof(Object));
    public static Object Load(string path, Type systemTypeInstance)
    {
        if (path == null) return null;
        Type type = systemTypeInstance ?? typeof(Object);
        if (!s_Assets.TryGetValue(path, out var asset) || asset == null)
        {
            asset = LoadFile(path, type);
            // A missing art asset gives a blank, cached placeholder here, unlike Unity, whose
            // Resources.Load returns null when nothing is found at the path.
            if (asset == null) return IsArt(type) ? Placeholder(type, path) : null;
            s_Assets[path] = asset;
        }
        if (type.IsInstanceOfType(asset)) return asset;
        return asset is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
    }
    public static AsyncOperation UnloadUnusedAssets()
    {
        // Nothing is freed in this stub: the operation only completes on the next frame, and every
        // loaded asset stays in s_Assets. Unity instead unloads the assets that nothing
        // references.
        var op = new AsyncOperation();
        EngineCore.s_PendingOps.Add(op);   // done when the next frame starts
        return op;
    }
    // The next Load reads the file again.
    public static void UnloadAsset(Object assetToUnload)
    {
        if (assetToUnload is GameObject || assetToUnload is Component)
        {
            Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components or AssetBundles");
            return;
        }
        foreach (var kv in s_Assets.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).ToList()) s_Assets.Remove(kv.Key);
        foreach (var kv in s_Placeholders.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).ToList()) s_Placeholders.Remove(kv.Key);
    }

    internal static void Reset() { s_Assets.Clear(); s_Placeholders.Clear(); }

    static bool IsArt(Type t) => typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !t.IsAbstract
        && !typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
    static Object Placeholder(Type type, string path)
    {
        if (!s_Placeholders.TryGetValue((type, path), out var o) || o == null)
            s_Placeholders[(type, path)] = o = (Object)Activator.CreateInstance(type, true);
        o.name = Path.GetFileName(path);
        return o;
    }

    static Object LoadFile(string path, Type type)
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
        if (!File.Exists(file)) return null;
        string name = Path.GetFileName(path);
        try
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            var root = doc.RootElement;
            bool prefabShape = root.ValueKind == JsonValueKind.Object && (root.TryGetProperty("components", out _) || root.TryGetProperty("children", out _));
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || (type == typeof(Object) && prefabShape))
                return Prefabs.Build(root, name);
            if (type.IsAbstract || type == typeof(Object)) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            JsonIO.Fill(asset, root, Prefabs.AssetResolver, true);
            if (asset is ScriptableObject so) EngineCore.AwakeScriptable(so);
            return asset;
        }
        catch (Exception e) when (e is JsonException || e is IOException)
        {
            Debug.LogError($"Resources: cannot read {file}: {e.Message}");
            return null;
        }
    }
}
