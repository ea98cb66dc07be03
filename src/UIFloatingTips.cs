/*
 * Shows a text tip and closes itself after the length of its animation clip.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIFloatingTips : UIWindowBase {
    public Animation m_Animation;
	public Text Label_Info;

	

	public override void Close () {
		base.Close();
	}

	public void Open(string txt) {
		Label_Info.text = txt;
		Invoke("Close", m_Animation.clip.length);
	}
}
