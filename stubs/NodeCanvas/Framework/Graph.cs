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
        private Node _primeNode;
        private Action<bool> onFinish;
        private float timeStarted;
        private MonoManager updater;

        public List<Node> allNodes { get { return nodes; } }
        public Component agent { get; private set; }
        public IBlackboard blackboard { get; private set; }
        public bool isRunning { get; private set; }

        /// <summary>Seconds of game time since the graph started; 0 when it is not running.</summary>
        public float elapsedTime { get { return isRunning ? Time.time - timeStarted : 0; } }

        /// <summary>The start node; the first node added unless set.</summary>
        public Node primeNode
        {
            get { return _primeNode; }
            set { if (value == null || nodes.Contains(value)) _primeNode = value; }
        }

        public virtual Type baseNodeType { get { return typeof(Node); } }

        public T AddNode<T>() where T : Node { return (T)AddNode(typeof(T)); }

        public Node AddNode(Type nodeType)
        {
            if (nodeType == null || nodeType.IsAbstract || !baseNodeType.IsAssignableFrom(nodeType))
            {
                Debug.LogWarning(nodeType + " can't be added to " + GetType().Name + " graphs");
                return null;
            }
            var node = (Node)Activator.CreateInstance(nodeType);
            node.graph = this;
            nodes.Add(node);
            if (_primeNode == null) _primeNode = node;
            return node;
        }

        /// <summary>Links source to target as source's next out connection, or at indexToInsert.
        /// Refused (null) past the source's maxOutConnections or the target's maxInConnections.</summary>
        public Connection ConnectNodes(Node sourceNode, Node targetNode, int indexToInsert = -1)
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
            if (targetNode.maxInConnections != -1 && targetNode.inConnections.Count >= targetNode.maxInConnections)
            {
                Debug.LogWarning("Target node '" + targetNode.name + "' can have no more in connections");
                return null;
            }
            var connection = new Connection { sourceNode = sourceNode, targetNode = targetNode };
            if (indexToInsert >= 0 && indexToInsert <= sourceNode.outConnections.Count)
                sourceNode.outConnections.Insert(indexToInsert, connection);
            else
                sourceNode.outConnections.Add(connection);
            targetNode.inConnections.Add(connection);
            return connection;
        }

        /// <summary>Starts the graph for an agent; with autoUpdate it is updated every frame until it stops.
        /// The callback gets the success of the stop.</summary>
        public void StartGraph(Component agent, IBlackboard blackboard, bool autoUpdate, Action<bool> callback = null)
        {
            if (isRunning)
            {
                if (callback != null) onFinish += callback;
                return;
            }
            this.agent = agent;
            this.blackboard = blackboard;
            onFinish = callback;
            timeStarted = Time.time;
            isRunning = true;
            if (autoUpdate)
            {
                updater = MonoManager.current;
                updater.onUpdate += UpdateGraph;
            }
            foreach (var node in nodes.ToArray()) node.OnGraphStarted();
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
                node.Reset(false);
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
