/*
 * Presents a localized prompt with one icon per choice and holds the dialogue tree until the
 * player picks one. OnExecute collects the icons in list order and hands them to
 * UIBranchChoice.CreatChoice with OnSelect as the callback, then returns Running. OnSelect marks
 * the node successful and continues the tree along the picked index.
 */
using NodeCanvas.DialogueTrees;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UI.Localization;
using UnityEngine;

namespace NodeCanvas.Custom
{
    [Category("✫ Custom")]
    [Name("Branch Choice")]
    [Icon("List")]
    [Color("b3ff7f")]
    public class BranchChoiceNode : DTNode
    {
        [System.Serializable]
        public class Choice
        {
            public Sprite Icon;
            public bool isUnfolded = true;
        }

        public LocalizatoinConfig dialogText;
        public bool dialogArrowLeft = true;

        [SerializeField]
        [Node.AutoSortWithChildrenConnections]
        private List<Choice> branchChoices = new List<Choice>();

        private bool init;

        /// <summary>
        /// One outgoing connection is allowed per choice. The icon at position i in the array built
        /// below comes from choice i.
        /// </summary>
        public override int maxOutConnections { get { return branchChoices.Count; } }
        public override bool requireActorSelection { get { return true; } }

        protected override Status OnExecute(Component agent, IBlackboard blackboard)
        {
            init = true;
            List<Sprite> icons = new List<Sprite>();
            for (int i = 0; i < branchChoices.Count; i++)
            {
                icons.Add(branchChoices[i].Icon);
            }
            string text = dialogText == null ? "" : (string)dialogText;
            UIBranchChoice.CreatChoice(text, dialogArrowLeft, icons.ToArray(), OnSelect);
            return Status.Running;
        }

        private void OnSelect(int index)
        {
            status = Status.Success;
            DLGTree.Continue(index);
        }
    }
}
