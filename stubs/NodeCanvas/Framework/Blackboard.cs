// Stand-in for NodeCanvas.Framework's IBlackboard and BBParameter<T> (library not available here): task parameters.
using System;
using UnityEngine;

namespace NodeCanvas.Framework
{
    /// <summary>Named variables; no node here reads them.</summary>
    public interface IBlackboard { }

    /// <summary>A task parameter; here it always holds its own value.</summary>
    [Serializable]
    public class BBParameter<T>
    {
        [SerializeField] private T _value;

        public BBParameter() { }
        public BBParameter(T value) { _value = value; }

        public T value { get { return _value; } }

        public static implicit operator BBParameter<T>(T value) { return new BBParameter<T>(value); }
    }
}
