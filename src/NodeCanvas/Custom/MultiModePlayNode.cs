/*
 * Dialogue node that starts several game modes at once and follows the connection of whichever
 * mode finishes first. Each mode gets a callback carrying that mode's own index as a string.
 * OnStatementFinish parses the index back, continues the tree there, and then runs the optional
 * level-mode-over handling.
 */
using NodeCanvas.DialogueTrees;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Custom
{
    [Category("✫ Custom")]
    [Name("Multi Mode Play")]
    [Icon("Agent")]
    [Color("b3ff7f")]
    public class MultiModePlayNode : DTNode
    {
        public bool levelModeOver;

        [SerializeField]
        [Node.AutoSortWithChildrenConnections]
        private List<GModeBase> branchModes = new List<GModeBase>();

        public override int maxOutConnections { get { return branchModes.Count; } }
        public override bool requireActorSelection { get { return true; } }

        protected override Status OnExecute(Component agent, IBlackboard bb)
        {
            for (int i = 0; i < branchModes.Count; i++)
            {
                // A per-iteration copy is captured, because a lambda capturing the for-loop
                // variable i would see its final value. The key the mode itself reports is
                // ignored.
                string branchKey = i.ToString();
                branchModes[i].Begin(key => OnStatementFinish(branchKey));
            }
            return Status.Running;
        }

        private void OnStatementFinish(string key)
        {
            // The first mode to finish decides; the others finishing later change nothing.
            if (status != Status.Running)
            {
                return;
            }
            status = Status.Success;
            int branchIndex = 0;
            // Unparsable keys fall back to 0. For example, if mode 2 finishes first, the key is
            // "2" and the tree continues on connection 2.
            int.TryParse(key, out branchIndex);
            DLGTree.Continue(branchIndex);

            if (levelModeOver)
            {
                if (GameManager.Instance.HintRoot != null)
                {
                    GameManager.Instance.HintRoot.SetActive(false);
                }
                GameManager.Instance.OnLevelModeOver?.Invoke();
            }
        }
    }
}
