/*
 * Editor action that shows a localized line through UIBranchChoice.ShowDialog, passing the arrow
 * side, the delay and its own EndAction. The task stays running until that call invokes EndAction.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UI.Localization;
using UnityEngine;

namespace NodeCanvas.Custom
{
    [Name("Dialog")]
    [Category("✫ Custom")]
    [Icon("Dialogue")]
    [Color("b3ff7f")]
    public class Dialog : ActionTask<Transform>
    {
        public bool dialogArrowLeft = true;
        public float overDelay = 2f;
        public LocalizatoinConfig dialogText;

        protected override string info
        {
            get
            {
                if (dialogText == null) return "";
                // The config converts to its localized text. The editor label then shows at most
                // 30 characters of it.
                string text = (string)dialogText;
                return string.Format("<i>' {0} '</i>", text.CapLength(30));
            }
        }

        protected override void OnExecute()
        {
            // overDelay is forwarded as given; this task does no timing of its own.
            UIBranchChoice.ShowDialog(dialogText.Data, dialogArrowLeft, overDelay, EndAction);
        }
    }
}
