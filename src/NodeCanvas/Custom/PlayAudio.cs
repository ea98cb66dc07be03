/*
 * Plays the sound effect named "Common:" plus audioKey, either at once or after a delay in seconds
 * measured by the task's elapsed time.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Custom
{
    [Category("✫ Custom")]
    [Name("Play Audio")]
    public class PlayAudio : ActionTask<Transform>
    {
        public string audioKey;
        public float delay;


        protected override string info
        {
            get
            {
                return "PlayAudio " + (string.IsNullOrEmpty(audioKey) ? "" : audioKey);
            }
        }

        protected override void OnExecute()
        {
            // A zero or negative delay plays and ends here. Otherwise OnUpdate waits: with delay
            // 1.5, the sound plays on the first update where elapsedTime reaches 1.5.
            if (delay <= 0)
            {
                Common.PlaySoundEffect("Common:" + audioKey);
                EndAction();
            }
        }

        protected override void OnUpdate()
        {
            if (delay > 0 && elapsedTime >= delay)
            {
                Common.PlaySoundEffect("Common:" + audioKey);
                EndAction();
            }
        }
    }
}
