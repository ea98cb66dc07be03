// Stand-in for Unity's UnityEngine.Screen, SystemInfo and Social (engine not available here).
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Screen
    {
        // A portrait phone.
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 440f;
    }

    // What the machine running the program reports.
    public static class SystemInfo
    {
        public static string operatingSystem { get; } = RuntimeInformation.OSDescription;
        public static string deviceModel { get; } = Environment.MachineName;
    }

    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();
        sealed class LocalUser : ILocalUser
        {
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
    }
}
