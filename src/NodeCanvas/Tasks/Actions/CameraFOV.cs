/*
 * Tweens a camera's zoom toward FOV over time seconds. It writes orthographicSize for orthographic
 * cameras and fieldOfView otherwise. OnExecute records the starting value and handles the instant
 * cases, and OnUpdate interpolates from that value each frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("✫ Custom")]
    [Name("Camera FOV")]
    public class CameraFOV : ActionTask<Transform>
    {
        public Camera target;
        public float FOV = 9;
        public float time = 1f;

        float original;

        protected override void OnExecute()
        {
            if (target == null)
            {
                EndAction();
                return;
            }
            else
            {
                // The start value is read on every run, so each run tweens from wherever the
                // camera is at that moment.
                this.original = target.orthographic ? target.orthographicSize : target.fieldOfView;
            }

            if (time <= 0)
            {
                if (target.orthographic)
                {
                    target.orthographicSize = FOV;
                }
                else
                {
                    target.fieldOfView = FOV;
                }
                EndAction();
                return;
            }
        }

        protected override void OnUpdate()
        {
            if (target.orthographic)
            {
                // Mathf.Lerp clamps t. With original 5, FOV 9 and time 1, the value is 7 at 0.5 s
                // and stays at 9 after 1 s.
                target.orthographicSize = Mathf.Lerp(original, FOV, elapsedTime / time);
            }
            else
            {
                target.fieldOfView = Mathf.Lerp(original, FOV, elapsedTime / time);
            }

            if (elapsedTime >= time)
            {
                EndAction(true);
            }

        }

    }
}
