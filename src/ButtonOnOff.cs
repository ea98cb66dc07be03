/*
 * Drives a two-state toggle button with two animation clips and keeps the current state in IsOn.
 * SetDefaultState sets the state quietly, while ButtonEvent_Click flips it and reports the new
 * state to OnChangeState.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ButtonOnOff : MonoBehaviour
{
    public Animation            m_Animation;
    public Text                 Label_On;
    public Text                 Label_Off;
    public Image                Im_On;
    // *** 變更開關狀態 回傳ON ***
    public Action<bool>         OnChangeState;

    // *** Clip Key ***
    const string      KEY_ON = "UIButton_OnOff_On";
    const string      KEY_OFF = "UIButton_OnOff_Off";

    public bool IsOn { get; private set; }

    public void SetDefaultState( bool on )
    {
        IsOn = on;
        // Play, Sample and Stop apply the clip's first frame at once without running it, and
        // OnChangeState is not called.
        m_Animation.Play( IsOn ? KEY_OFF : KEY_ON );
        m_Animation.Sample();
        m_Animation.Stop();
    }

    public void ButtonEvent_Click()
    {
        // The state flips before the clip and the callback, so both see the new value.
        IsOn = !IsOn;
        m_Animation.Play( IsOn ? KEY_ON : KEY_OFF );
        if( OnChangeState != null ) {
            OnChangeState( IsOn );
        }
    }

    void Reset()
    {
        m_Animation = gameObject.GetComponent<Animation>();
        Transform t = transform.Find( "on" );
        if( t != null ) {
            Im_On = t.GetComponent<Image>();
            Label_On = t.GetComponentInChildren<Text>();
        }
        t = transform.Find( "off" );
        if( t != null ) {
            Label_Off = t.GetComponentInChildren<Text>();
        }
    }
}
