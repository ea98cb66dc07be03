/*
 * Calls UIBranchChoice.HideDialog and ends at once, so the task completes in the frame it starts
 * and never stays running.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Custom
{
    [Name("Dialog Hide")]
    [Category("✫ Custom")]
    [Icon("Dialogue")]
    [Color("b3ff7f")]
    public class DialogHide : ActionTask<Transform>
    {
        protected override void OnExecute()
        {
            UIBranchChoice.HideDialog();
            EndAction();
        }
    }
}
