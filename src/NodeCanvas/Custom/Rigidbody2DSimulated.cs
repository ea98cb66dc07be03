/*
 * Turns the agent Rigidbody2D's physics simulation on or off and ends immediately; with no agent
 * it just ends. The editor label shows the agent's object name, or "Null".
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Custom
{
    [Category("✫ Custom")]
    [Name("Rigidbody2D Simulated")]
    public class Rigidbody2DSimulated : ActionTask<Rigidbody2D>
    {
        public bool isSimulated = true;

        protected override string info
        {
            get
            {
                return agent == null ? "Null" : agent.gameObject.name;
            }
            
        }

        protected override void OnExecute()
        {
            if (agent != null)
            {
                agent.simulated = isSimulated;
            }
            EndAction();
        }
    }
}
