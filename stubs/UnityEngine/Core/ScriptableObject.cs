// Stand-in for Unity's UnityEngine.ScriptableObject and ISerializationCallbackReceiver (engine not available here).
using System;

namespace UnityEngine;

public interface ISerializationCallbackReceiver
{
    void OnBeforeSerialize();
    void OnAfterDeserialize();
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    /// <summary>
    /// An abstract type throws here, where Unity logs an error and returns null instead.
    /// </summary>
    public static ScriptableObject CreateInstance(Type type)
    {
        var so = (ScriptableObject)Activator.CreateInstance(type, true);
        EngineCore.AwakeScriptable(so);
        return so;
    }
}
