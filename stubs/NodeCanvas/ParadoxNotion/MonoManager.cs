// Stand-in for ParadoxNotion.Services's MonoManager (library not available here): the hidden object whose Update ticks running graphs.
using System;
using UnityEngine;

namespace ParadoxNotion.Services
{
    public class MonoManager : MonoBehaviour
    {
        private static MonoManager _current;

        /// <summary>Made on first use, kept across scene loads, made again if it was destroyed.</summary>
        public static MonoManager current
        {
            get
            {
                if (_current == null)
                {
                    var go = new GameObject("_MonoManager");
                    DontDestroyOnLoad(go);
                    _current = go.AddComponent<MonoManager>();
                }
                return _current;
            }
        }

        public event Action onUpdate;

        private void Update() { onUpdate?.Invoke(); }
    }
}
