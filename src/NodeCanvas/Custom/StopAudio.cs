/*
 * Stops the sound effect named "Common:" plus audioKey and ends in the same call. An empty or null
 * key still sends the bare prefix.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Custom
{
    [Category("✫ Custom")]
    [Name("Stop Audio")]
    public class StopAudio : ActionTask<Transform>
    {
        public string audioKey;


        protected override string info
        {
            get
            {
                return "StopAudio " + (string.IsNullOrEmpty(audioKey) ? "" : audioKey);
            }
        }

        protected override void OnExecute()
        {
            Common.StopSoundEffect("Common:" + audioKey);
            EndAction();
        }
    }
}
