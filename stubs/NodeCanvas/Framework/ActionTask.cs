// Stand-in for NodeCanvas.Framework's ActionTask and ActionTask<T> (library not available here): OnExecute, then OnUpdate on each tick until EndAction.
using System;
using System.Reflection;
using UnityEngine;

namespace NodeCanvas.Framework
{
    /// <summary>What owns a task: its graph.</summary>
    public interface ITaskSystem
    {
        float elapsedTime { get; }
    }

    public abstract class ActionTask
    {
        private float timeStarted;
        // Set by EndAction; an action ended between ticks (by a callback) reports that end on the next call, as NodeCanvas's latch does.
        private bool latch;

        public Status status { get; private set; } = Status.Resting;
        public ITaskSystem ownerSystem { get; private set; }
        public Component agent { get; private set; }

        /// <summary>The component type the agent is resolved to; null takes the agent as given.</summary>
        public virtual Type agentType { get { return null; } }

        public bool isRunning { get { return status == Status.Running; } }

        /// <summary>Seconds since OnExecute, on the owner's clock.</summary>
        public float elapsedTime { get { return isRunning && ownerSystem != null ? ownerSystem.elapsedTime - timeStarted : 0; } }

        protected virtual string info { get { return GetType().Name; } }

        protected virtual void OnExecute() { }
        protected virtual void OnUpdate() { }

        /// <summary>The first call runs OnExecute (and OnUpdate if still running); later calls run OnUpdate, or report an end made between calls.</summary>
        public Status Execute(Component agent, ITaskSystem owner)
        {
            if (status == Status.Running)
            {
                OnUpdate();
                latch = false;
                return status;
            }
            if (latch)
            {
                latch = false;
                return status;
            }
            ownerSystem = owner;
            InitializeParameters();
            this.agent = agentType == null || agent == null ? agent : agent.GetComponent(agentType);
            timeStarted = owner.elapsedTime;
            status = Status.Running;
            OnExecute();
            if (status == Status.Running) OnUpdate();
            latch = false;
            return status;
        }

        /// <summary>As NodeCanvas does when binding a task, a BBParameter field left null gets an empty parameter.</summary>
        private void InitializeParameters()
        {
            for (var t = GetType(); t != typeof(ActionTask); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(BBParameter<>) && f.GetValue(this) == null)
                        f.SetValue(this, Activator.CreateInstance(f.FieldType));
        }

        public void EndAction() { EndAction(true); }

        /// <summary>Ends the running action as a success or failure; ignored when it is not running.</summary>
        public void EndAction(bool success)
        {
            if (status != Status.Running) return;
            latch = true;
            status = success ? Status.Success : Status.Failure;
        }

        /// <summary>Stops a running action from outside, as when its graph stops.</summary>
        internal void Interrupt()
        {
            latch = false;
            if (status == Status.Running) status = Status.Resting;
        }
    }

    public abstract class ActionTask<T> : ActionTask where T : class
    {
        public sealed override Type agentType { get { return typeof(T); } }
        public new T agent { get { return base.agent as T; } }
    }
}
