// Stand-in for Unity's UnityEngine.Screen, SystemInfo and Social (engine not available here; the host sets the screen).
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Screen
    {
        // A portrait phone until the host says otherwise (SetResolution, dpi); EngineHost.Reset brings it back.
        static Screen() => Reset();
        internal static void Reset() { width = 1080; height = 1920; dpi = 440f; }
        public static int width { get; private set; }
        public static int height { get; private set; }
        // set: stand-in only (the device's pixel density).
        public static float dpi { get; set; }
        public static Rect safeArea => new Rect(0, 0, width, height);
        // Unity's own call; the host uses it to size the screen.
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    // What the machine running the program reports; set: stand-in only.
    public static class SystemInfo
    {
        public static string operatingSystem { get; set; } = RuntimeInformation.OSDescription;
        public static string deviceModel { get; set; } = Environment.MachineName;
    }

    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated => false;
            // No sign-in service here: authentication fails.
            public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
        }
    }

    // Stand-in only: puts back the statics of this folder's engine types when the host resets the engine.
    static class OtherStatics
    {
#pragma warning disable CA2255 // the stand-in library hooks the host's reset when it loads
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Hook() => EngineHost.OnReset += () =>
        {
            Screen.Reset();
            AudioListener.volume = 1f; AudioListener.pause = false;
            Physics2D.gravity = new Vector2(0f, -9.81f);
        };
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}
