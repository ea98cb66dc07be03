// Stand-in for NodeCanvas.DialogueTrees's DialogueTree (library not available here): runs from the start node, one node at a time.
using NodeCanvas.Framework;

namespace NodeCanvas.DialogueTrees
{
    public class DialogueTree : Graph
    {
        /// <summary>The node the dialogue is at; null when it is not running.</summary>
        public DTNode currentNode { get; private set; }

        /// <summary>Goes on along the current node's out connection at index; with no such connection the dialogue ends as a success.</summary>
        public void Continue(int index = 0)
        {
            if (!isRunning || currentNode == null) return;
            if (index < 0 || index >= currentNode.outConnections.Count)
            {
                Stop(true);
                return;
            }
            EnterNode((DTNode)currentNode.outConnections[index].targetNode);
        }

        /// <summary>Makes node the current one and executes it.</summary>
        public void EnterNode(DTNode node)
        {
            currentNode = node;
            node.Reset();
            node.Execute(agent);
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
