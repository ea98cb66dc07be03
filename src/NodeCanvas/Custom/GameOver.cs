/*
 * Terminal dialogue node that logs the outcome, reports the win or loss to GameManager.GameOver
 * and then succeeds at once.
 */
using NodeCanvas.DialogueTrees;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion.Services;
using UnityEngine;
using UI.Localization;

namespace NodeCanvas.Custom
{
    [Category("✫ Custom")]
    [Name("Game Over")]
    [Icon("UpwardsArrow")]
    [Color("00b9e8")]
    public class GameOver : DTNode
    {
        public bool win;

        /// <summary>
        /// Zero outgoing connections make this a leaf, and no actor has to be chosen for it.
        /// </summary>
        public override int maxOutConnections { get { return 0; } }
        public override bool requireActorSelection { get { return false; } }

        protected override Status OnExecute(Component agent, IBlackboard bb)
        {
            Debug.Log("Game " + (win ? "Win" : "Lose"));
            GameManager.Instance.GameOver(win);
            return Status.Success;
        }
    }
}
