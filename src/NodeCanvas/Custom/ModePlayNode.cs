/*
 * Dialogue node that starts one game mode and, when that mode finishes, picks the outgoing
 * connection whose label equals the key the mode reports. OnExecute starts targetMode with
 * OnStatementFinish as its callback and returns Running. The callback marks the node successful
 * and continues the tree on the chosen index. If levelModeOver is set, it also hides the hint root
 * and raises GameManager's level-mode-over event.
 */
using NodeCanvas.DialogueTrees;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Custom
{
    [Category("✫ Custom")]
    [Name("Mode Play")]
    [Icon("Agent")]
    [Color("b3ff7f")]
    public class ModePlayNode : DTNode
    {
        public bool levelModeOver;
        public GModeBase targetMode;

        [SerializeField]
        [Node.AutoSortWithChildrenConnections]
        private List<string> branchChoices = new List<string>();

        public override int maxOutConnections { get { return branchChoices.Count; } }
        public override bool requireActorSelection { get { return true; } }

        protected override Status OnExecute(Component agent, IBlackboard bb)
        {
            targetMode.Begin(OnStatementFinish);
            return Status.Running;
        }

        private void OnStatementFinish(string key)
        {
            // Success is set before continuing, so the node already reads as finished when the
            // tree moves on.
            status = Status.Success;
            // A null or empty key always takes connection 0. For example, with labels ["win", "",
            // "lose"], the key "lose" gives index 2 by exact match, and "draw" gives index 1
            // through the empty label.
            if (string.IsNullOrEmpty(key))
            {
                DLGTree.Continue(0);
            }
            else
            {
                bool found = false;
                for (int i = 0; i < branchChoices.Count; i++)
                {
                    if (branchChoices[i] == key)
                    {
                        found = true;
                        DLGTree.Continue(i);
                        break;
                    }
                }
                // When no entry equals the key, the first entry left empty acts as the catch-all
                // branch; with none, the key takes the first connection, as an empty key does.
                if (!found)
                {
                    for (int i = 0; i < branchChoices.Count; i++)
                    {
                        if (string.IsNullOrEmpty(branchChoices[i]))
                        {
                            found = true;
                            DLGTree.Continue(i);
                            break;
                        }
                    }
                    if (!found)
                    {
                        DLGTree.Continue(0);
                    }
                }
            }

            // This runs after the tree has been continued, whichever branch was taken.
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
