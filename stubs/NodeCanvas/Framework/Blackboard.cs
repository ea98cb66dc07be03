// Stand-in for NodeCanvas.Framework's IBlackboard, Blackboard and BBParameter<T> (library not available here): named variables and task parameters.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public interface IBlackboard
    {
        T GetVariableValue<T>(string varName);
        void SetVariableValue(string varName, object value);
    }

    /// <summary>A component holding named variables; a missing one reads as the type's default.</summary>
    public class Blackboard : MonoBehaviour, IBlackboard
    {
        private readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        public T GetVariableValue<T>(string varName)
        {
            return variables.TryGetValue(varName, out var v) && v is T t ? t : default(T);
        }

        public void SetVariableValue(string varName, object value) { variables[varName] = value; }
    }

    /// <summary>A task parameter; here it always holds its own value.</summary>
    [Serializable]
    public class BBParameter<T>
    {
        [SerializeField] private T _value;

        public BBParameter() { }
        public BBParameter(T value) { _value = value; }

        public T value { get { return _value; } set { _value = value; } }

        public static implicit operator BBParameter<T>(T value) { return new BBParameter<T>(value); }

        public override string ToString() { return _value == null ? "NULL" : _value.ToString(); }
    }
}
