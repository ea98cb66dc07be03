// Stand-in for NodeCanvas.DialogueTrees's DialogueTree (library not available here): runs from the start node, one node at a time.
using System;
using NodeCanvas.Framework;

namespace NodeCanvas.DialogueTrees
{
    public class DialogueTree : Graph
    {
        /// <summary>The node the dialogue is at; null when it is not running.</summary>
        public DTNode currentNode { get; private set; }

        public override Type baseNodeType { get { return typeof(DTNode); } }

        /// <summary>Goes on along the current node's out connection at index; with no such connection the dialogue ends as a success.</summary>
        public void Continue(int index = 0)
        {
            if (!isRunning || currentNode == null) return;
            if (index < 0 || index >= currentNode.outConnections.Count)
            {
                Stop(true);
                return;
            }
            currentNode.outConnections[index].status = Status.Success;
            EnterNode((DTNode)currentNode.outConnections[index].targetNode);
        }

        /// <summary>Makes node the current one and executes it; a node that answers Error ends the dialogue as a failure.</summary>
        public void EnterNode(DTNode node)
        {
            currentNode = node;
            node.Reset(false);
            if (node.Execute(agent, blackboard) == Status.Error) Stop(false);
        }

        protected override void OnGraphStarted()
        {
            var start = primeNode as DTNode;
            if (start == null)
            {
                UnityEngine.Debug.LogError("Dialogue '" + name + "' has no start node");
                Stop(false);
                return;
            }
            EnterNode(start);
        }

        protected override void OnGraphUpdate()
        {
            (currentNode as ActionNode)?.UpdateAction();
        }

        protected override void OnGraphStoped()
        {
            currentNode = null;
        }
    }
}
