/*
 * Window whose close button closes it, plays the button sound and vibrates.
 */
using UnityEngine;

public class UIContactUs : UIWindowBase
{
    public override void Close()
    {
        base.Close();
    }

    public void ButtonEvent_Close()
    {
        Close();
        Common.PlaySoundEffect("Common:button");
        TUtility.Vibrate(1);
    }
}
