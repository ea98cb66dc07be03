// Stand-in for NodeCanvas.Framework's Graph (library not available here): nodes, connections, start, per-frame update and stop.
using System;
using System.Collections.Generic;
using ParadoxNotion.Services;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public abstract class Graph : ScriptableObject, ITaskSystem
    {
        private readonly List<Node> nodes = new List<Node>();
        private Action<bool> onFinish;
        private float timeStarted;
        private MonoManager updater;

        public Component agent { get; private set; }
        public bool isRunning { get; private set; }

        /// <summary>Seconds of game time since the graph started; 0 when it is not running.</summary>
        public float elapsedTime { get { return isRunning ? Time.time - timeStarted : 0; } }

        /// <summary>The start node: the first node added.</summary>
        public Node primeNode { get; private set; }

        public T AddNode<T>() where T : Node
        {
            var node = Activator.CreateInstance<T>();
            node.graph = this;
            nodes.Add(node);
            if (primeNode == null) primeNode = node;
            return node;
        }

        /// <summary>Links source to target as source's next out connection; refused (null) past the source's maxOutConnections.</summary>
        public Connection ConnectNodes(Node sourceNode, Node targetNode)
        {
            if (sourceNode == null || targetNode == null || sourceNode == targetNode)
            {
                Debug.LogWarning("A node can't connect to itself or to nothing");
                return null;
            }
            if (sourceNode.maxOutConnections != -1 && sourceNode.outConnections.Count >= sourceNode.maxOutConnections)
            {
                Debug.LogWarning("Source node '" + sourceNode.name + "' can have no more out connections");
                return null;
            }
            var connection = new Connection { targetNode = targetNode };
            sourceNode.outConnections.Add(connection);
            return connection;
        }

        /// <summary>Starts the graph for an agent, updated every frame until it stops. The callback gets the success of the stop.</summary>
        public void StartGraph(Component agent, Action<bool> callback)
        {
            if (isRunning)
            {
                if (callback != null) onFinish += callback;
                return;
            }
            this.agent = agent;
            onFinish = callback;
            timeStarted = Time.time;
            isRunning = true;
            updater = MonoManager.current;
            updater.onUpdate += UpdateGraph;
            OnGraphStarted();
        }

        public void UpdateGraph()
        {
            if (isRunning) OnGraphUpdate();
        }

        public void Stop(bool success = true)
        {
            if (!isRunning) return;
            isRunning = false;
            if (updater != null) updater.onUpdate -= UpdateGraph;
            updater = null;
            foreach (var node in nodes.ToArray())
            {
                node.OnGraphStoped();
                node.Reset();
            }
            OnGraphStoped();
            var callback = onFinish;
            onFinish = null;
            callback?.Invoke(success);
        }

        protected virtual void OnGraphStarted() { }
        protected virtual void OnGraphUpdate() { }
        protected virtual void OnGraphStoped() { }
    }
}
