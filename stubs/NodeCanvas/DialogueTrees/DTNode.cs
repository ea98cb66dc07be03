// Stand-in for NodeCanvas.DialogueTrees's DTNode and ActionNode (library not available here): the base of dialogue nodes, and the node that runs an ActionTask.
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.DialogueTrees
{
    public abstract class DTNode : Node
    {
        public override int maxOutConnections { get { return 1; } }
        public virtual bool requireActorSelection { get { return true; } }

        public DialogueTree DLGTree { get { return (DialogueTree)graph; } }
    }

    /// <summary>Runs its action with the dialogue's agent; on success goes on to its child, on failure ends the dialogue.</summary>
    [Name("Task Action")]
    public class ActionNode : DTNode
    {
        public ActionTask action { get; set; }

        protected override Status OnExecute(Component agent, IBlackboard blackboard)
        {
            status = Status.Running;
            UpdateAction();
            return status;
        }

        /// <summary>One step of the action: the first runs OnExecute, later ones OnUpdate (once a frame).</summary>
        internal void UpdateAction()
        {
            if (status != Status.Running) return;
            var result = action.Execute(graph.agent, graph);
            if (result == Status.Running) return;
            if (result == Status.Failure)
            {
                status = Status.Failure;
                DLGTree.Stop(false);
                return;
            }
            status = Status.Success;
            DLGTree.Continue();
        }

        public override void OnGraphStoped()
        {
            action?.Interrupt();
        }
    }
}
