// Stand-in for NodeCanvas.DialogueTrees's DialogueTreeController (library not available here): the component that owns and starts a dialogue tree.
using System;
using UnityEngine;

namespace NodeCanvas.DialogueTrees
{
    public class DialogueTreeController : MonoBehaviour
    {
        [SerializeField] private DialogueTree _graph;

        /// <summary>The tree this controller runs; an empty one is made on first use.</summary>
        public DialogueTree graph
        {
            get
            {
                if (_graph == null) _graph = ScriptableObject.CreateInstance<DialogueTree>();
                return _graph;
            }
        }

        public bool isRunning { get { return _graph != null && _graph.isRunning; } }

        public void StartDialogue() { StartDialogue(null); }

        /// <summary>Starts the tree from its start node with this controller as the agent; the callback gets its success when it ends.</summary>
        public void StartDialogue(Action<bool> callback)
        {
            graph.StartGraph(this, callback);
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
