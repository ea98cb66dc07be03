/*
 * Snaps Target to a fixed world position and Euler rotation and ends in the same frame; the task's
 * own agent is not used.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{


    [Category("✫ Custom")]
    [Name("Game Object Default State")]
    public class GameObjectDefaultState : ActionTask<Transform>
    {
        public GameObject Target;
        public Vector3 position;
        public Vector3 rotation;

        protected override void OnExecute()
        {
            Target.transform.position = position;
            Target.transform.eulerAngles = rotation;
            EndAction();
        }
    }
}
