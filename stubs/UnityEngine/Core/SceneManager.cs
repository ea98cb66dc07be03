// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode); a scene is built by the host's builder for its name (engine not available here).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode { Single = 0 }

public struct Scene
{
    internal string m_Name;

    public string name => m_Name;
}

public static class SceneManager
{
    internal static readonly Dictionary<string, Action> s_Builders = new();
    internal static Scene s_Active = new Scene { m_Name = "" };

    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

    public static Scene GetActiveScene() => s_Active;

    // As in Unity, the load completes when the next frame starts.
    public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);
    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
    {
        if (sceneName == null || !s_Builders.ContainsKey(sceneName))
        {
            Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return null;
        }
        var op = new AsyncOperation { m_OnDone = () => Load(sceneName, mode) };
        EngineCore.s_PendingSceneLoads.Add(op);
        return op;
    }

    // Single: destroys the roots not kept by DontDestroyOnLoad; then runs the builder (its objects join the new
    // scene), makes the scene active and raises sceneLoaded.
    internal static void Load(string sceneName, LoadSceneMode mode)
    {
        if (mode == LoadSceneMode.Single)
        {
            foreach (var go in EngineCore.LiveGameObjects().Where(g => g.transform.parent == null && !g.m_DontDestroyOnLoad).ToArray())
                EngineCore.DestroyNow(go);
        }
        var scene = new Scene { m_Name = sceneName };
        if (mode == LoadSceneMode.Single) { s_Active = scene; Time.s_LevelLoadTime = Time.s_Time; }
        EngineCore.Guard(s_Builders[sceneName]);
        foreach (var h in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            EngineCore.Guard(() => ((UnityAction<Scene, LoadSceneMode>)h)(scene, mode));
    }

    internal static void Reset()
    {
        s_Active = new Scene { m_Name = "" };
        sceneLoaded = null;
    }
}
