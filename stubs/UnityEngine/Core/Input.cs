// Stand-in for Unity's UnityEngine.Input, Touch and TouchPhase; the host sets the state through EngineHost (engine not available here).
using System.Collections.Generic;

namespace UnityEngine;

public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

public struct Touch
{
    public int fingerId { get; set; }
    public Vector2 position { get; set; }
    public Vector2 deltaPosition { get; set; }
    public TouchPhase phase { get; set; }
}

public static class Input
{
    // What the host holds now; a frame's state (and so down/up) is taken when the frame starts.
    internal static Vector3 s_MousePosition;
    internal static readonly bool[] s_ButtonHeld = new bool[3], s_ButtonPrev = new bool[3], s_ButtonNow = new bool[3];
    internal static readonly List<Touch> s_Touches = new();
    static Touch[] s_FrameTouches = new Touch[0];
    internal static readonly HashSet<KeyCode> s_KeysHeld = new();
    static HashSet<KeyCode> s_KeysPrev = new(), s_KeysNow = new();

    public static Vector3 mousePosition => s_MousePosition;
    public static bool multiTouchEnabled { get; set; } = true;
    public static bool GetMouseButton(int button) => button >= 0 && button < 3 && s_ButtonNow[button];
    public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && s_ButtonNow[button] && !s_ButtonPrev[button];
    public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && !s_ButtonNow[button] && s_ButtonPrev[button];
    public static bool GetKeyDown(KeyCode key) => s_KeysNow.Contains(key) && !s_KeysPrev.Contains(key);
    public static int touchCount => s_FrameTouches.Length;
    public static Touch GetTouch(int index)
    {
        if (index < 0 || index >= s_FrameTouches.Length) throw new UnityException("Index out of bounds.");
        return s_FrameTouches[index];
    }

    internal static void NextFrame()
    {
        for (int i = 0; i < 3; i++) { s_ButtonPrev[i] = s_ButtonNow[i]; s_ButtonNow[i] = s_ButtonHeld[i]; }
        s_KeysPrev = s_KeysNow; s_KeysNow = new HashSet<KeyCode>(s_KeysHeld);
        // with multi-touch off Unity reports only the first finger
        s_FrameTouches = multiTouchEnabled || s_Touches.Count <= 1 ? s_Touches.ToArray() : new[] { s_Touches[0] };
        // after this frame: ended fingers are gone, the others stand still until the host moves them
        for (int i = s_Touches.Count - 1; i >= 0; i--)
        {
            var t = s_Touches[i];
            if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { s_Touches.RemoveAt(i); continue; }
            t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; s_Touches[i] = t;
        }
    }

    internal static void Reset()
    {
        s_MousePosition = Vector3.zero;
        for (int i = 0; i < 3; i++) s_ButtonHeld[i] = s_ButtonPrev[i] = s_ButtonNow[i] = false;
        s_Touches.Clear(); s_FrameTouches = new Touch[0];
        s_KeysHeld.Clear(); s_KeysPrev.Clear(); s_KeysNow.Clear();
        multiTouchEnabled = true;
    }
}
