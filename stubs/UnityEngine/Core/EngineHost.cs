// Exists only in the stand-in: the host side of the engine (frame loop, reset, scenes, input, device state) that the example and tests drive.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class EngineHost
{
    // Stand-in only: raised at the end of Reset, so other stand-ins can clear their own state.
    public static event Action OnReset;

    // Stand-in only: one frame of deltaTime (unscaled): pending scene loads, Start of scripts that became live, Update,
    // Invoke timers, coroutines, LateUpdate, WaitForEndOfFrame coroutines, then this frame's Destroys.
    public static void Frame(float deltaTime = 1f / 60f) => EngineCore.Frame(deltaTime);

    // Stand-in only: frames of deltaTime until seconds (unscaled) have passed.
    public static void Run(float seconds, float deltaTime = 1f / 60f)
    {
        int frames = Math.Max(1, (int)Math.Ceiling(seconds / deltaTime - 1e-4));
        for (int i = 0; i < frames; i++) Frame(deltaTime);
    }

    // Stand-in only: frames until condition holds (checked before each frame) or maxSeconds pass; returns whether it held.
    public static bool RunUntil(Func<bool> condition, float maxSeconds = 60f, float deltaTime = 1f / 60f)
    {
        for (float t = 0; t < maxSeconds; t += deltaTime)
        {
            if (condition()) return true;
            Frame(deltaTime);
        }
        return condition();
    }

    // Stand-in only: all objects gone (no messages; old references == null), time 0, timeScale 1, PlayerPrefs empty in
    // memory (the file is rewritten on the next Save), input cleared, online again, asset cache emptied,
    // logMessageReceived / sceneLoaded subscribers dropped, logger on. Kept: scene builders and persistentDataPath.
    public static void Reset()
    {
        EngineCore.Reset();
        Time.Reset();
        Input.Reset();
        PlayerPrefs.Reset(false);
        Application.Reset();
        SceneManager.Reset();
        Resources.Reset();
        Debug.unityLogger.logEnabled = true;
        OnReset?.Invoke();
    }

    // Stand-in only: the builder creates the scene's objects when SceneManager loads a scene by this name.
    public static void RegisterScene(string name, Action builder) => SceneManager.s_Builders[name] = builder;

    // Stand-in only: loads a registered scene now (SceneManager.LoadScene completes when the next frame starts, as in Unity).
    public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single)
    {
        if (!SceneManager.s_Builders.ContainsKey(name)) throw new ArgumentException($"No scene builder registered for '{name}'");
        SceneManager.Load(name, mode);
    }

    // ---- input, stand-in only: what is held now; Input reports it (and works out down/up) from the next frame ----
    public static void SetMousePosition(Vector2 screenPosition) => Input.s_MousePosition = new Vector3(screenPosition.x, screenPosition.y, 0);
    public static void SetMouseButton(int button, bool held) => Input.s_ButtonHeld[button] = held;
    public static void SetKey(KeyCode key, bool held) { if (held) Input.s_KeysHeld.Add(key); else Input.s_KeysHeld.Remove(key); }

    // Stand-in only: puts a finger at a position: a new finger begins, a known one moves or stands (unless phase is given).
    public static void SetTouch(int fingerId, Vector2 position, TouchPhase? phase = null)
    {
        int i = Input.s_Touches.FindIndex(t => t.fingerId == fingerId);
        var touch = i >= 0 ? Input.s_Touches[i] : new Touch { fingerId = fingerId, position = position };
        touch.deltaPosition = position - touch.position;
        touch.position = position;
        touch.phase = phase ?? (i < 0 ? TouchPhase.Began : touch.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved);
        if (i >= 0) Input.s_Touches[i] = touch; else Input.s_Touches.Add(touch);
    }
    // Stand-in only: the finger lifts; it is reported Ended for one frame, then gone.
    public static void EndTouch(int fingerId)
    {
        int i = Input.s_Touches.FindIndex(t => t.fingerId == fingerId);
        if (i >= 0) { var t = Input.s_Touches[i]; t.phase = TouchPhase.Ended; t.deltaPosition = Vector2.zero; Input.s_Touches[i] = t; }
    }

    // Stand-in only: a press on a touch screen as the game sees it: finger 0 plus the mouse button 0 that Unity simulates from it.
    public static void PointerDown(Vector2 screenPosition) { SetMousePosition(screenPosition); SetMouseButton(0, true); SetTouch(0, screenPosition, TouchPhase.Began); }
    public static void PointerMove(Vector2 screenPosition) { SetMousePosition(screenPosition); if (Input.s_Touches.Exists(t => t.fingerId == 0)) SetTouch(0, screenPosition); }
    public static void PointerUp() { SetMouseButton(0, false); EndTouch(0); }

    // ---- device and application state, stand-in only (Application reads these) ----
    public static NetworkReachability internetReachability { get => Application.s_Reachability; set => Application.s_Reachability = value; }
    // The folder for PlayerPrefs and the game's files; setting it makes PlayerPrefs read that folder's file on next use.
    public static string persistentDataPath { get => Application.persistentDataPath; set { Application.s_PersistentDataPath = value; PlayerPrefs.Reset(true); } }
    public static string lastOpenedURL => Application.s_LastOpenedURL;   // Application.OpenURL's address

    // Stand-in only: the app goes to the background or comes back: OnApplicationFocus to live scripts.
    public static void SetApplicationFocus(bool focused) => Broadcast("OnApplicationFocus", focused);
    // Stand-in only: the editor's scene view repaints: OnDrawGizmos to live scripts (a player never sends it).
    public static void DrawGizmos() => Broadcast("OnDrawGizmos", null);
    static void Broadcast(string message, object value)
    {
        foreach (var b in Object.FindObjectsOfType<MonoBehaviour>())
            if (b.isActiveAndEnabled && EngineCore.FindMethod(b.GetType(), message) != null) EngineCore.CallMethod(b, message, value, out _);
    }
}
