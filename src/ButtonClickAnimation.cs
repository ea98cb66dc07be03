/*
 * Plays the named clip on the object's Animation component on each pointer click, but skips clicks
 * while its Button is non-interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// *** 註:游戲內需要增加動畫的button事件統一由此進行添加和修改 ***
public class ButtonClickAnimation : MonoBehaviour ,IPointerClickHandler
{
	public string ClipName = "UIBtn_Click_ScaleBounce";
	
	private Button m_Button;
	private Animation m_Animation;
	void Start()
	{
		m_Button = GetComponent<Button>();
	}
	
	public void OnPointerClick(PointerEventData eventData)
	{
		if (m_Button != null && !m_Button.interactable)
		{
			return;
		}
		// The Animation is looked up on the first click and cached after that.
		if (m_Animation == null)
		{
			m_Animation = gameObject.GetComponent<Animation>();
		}
		m_Animation.Play(ClipName);
	}

	void Reset()
	{
	}
}
