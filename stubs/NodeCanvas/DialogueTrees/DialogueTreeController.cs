// Stand-in for NodeCanvas.DialogueTrees's DialogueTreeController (library not available here): the component that owns and starts a dialogue tree.
using System;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.DialogueTrees
{
    public class DialogueTreeController : MonoBehaviour
    {
        [SerializeField] private DialogueTree _graph;
        private IBlackboard _blackboard;

        /// <summary>The tree this controller runs; an empty one is made on first use.</summary>
        public DialogueTree graph
        {
            get
            {
                if (_graph == null) _graph = ScriptableObject.CreateInstance<DialogueTree>();
                return _graph;
            }
            set { _graph = value; }
        }

        public DialogueTree behaviour { get { return graph; } set { graph = value; } }

        /// <summary>The blackboard handed to the tree; a Blackboard on this object unless set.</summary>
        public IBlackboard blackboard
        {
            get { return _blackboard ?? GetComponent<Blackboard>(); }
            set { _blackboard = value; }
        }

        public bool isRunning { get { return _graph != null && _graph.isRunning; } }

        public void StartDialogue() { StartDialogue(null); }

        /// <summary>Starts the tree from its start node with this controller as the agent; the callback gets its success when it ends.</summary>
        public void StartDialogue(Action<bool> callback)
        {
            graph.StartGraph(this, blackboard, true, callback);
        }

        public void StopDialogue()
        {
            if (_graph != null) _graph.Stop(true);
        }

        private void OnDestroy()
        {
            StopDialogue();
        }
    }
}
