/*
 * Plays a Common sound whenever the animator enters the state carrying this behaviour; an empty
 * key plays nothing.
 */
using UnityEngine;

public class SoundEffectStateMachine : StateMachineBehaviour
{
    public string m_SoundKey;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!string.IsNullOrEmpty(m_SoundKey))
        {
            Common.PlaySoundEffect("Common:" + m_SoundKey);
        }
    }
}
