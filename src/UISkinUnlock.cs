/*
 * A popup offering one special skin for a rewarded video, opened either from the skin panel or
 * after a level. Open stores the config and origin. The panel path enables the window animation
 * and a preview of the offered skin, while the level path hides the preview and types a localized
 * line. A successful ad grants and equips the skin through ShowGetSkin, which types a second line
 * and closes the window three seconds later. Declining shows cross ads and closes at once.
 */
using System.Collections;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class UISkinUnlock : UIWindowBase
{
	public Image Im_Mask;
	public Text Label_Dialog;
	public Button Btn_Close;
	/// <summary>
	/// 名称和取消按钮
	/// </summary>
	public GameObject Root_Bottom;
	public GameObject Root_Effect;
	public MeshRenderer m_Spine;

	private SkinConfig m_Config;
	private bool b_IsLevelSkin = false;

	private void Start()
	{
		// Keeps the preview mesh drawn just above this window.
		m_Spine.sortingOrder = Depth + 1;
	}

	public override void Close()
	{
		base.Close();
	}

	public void Open(SkinConfig config, bool isLevelSkin = false)
	{
		UIManager.CancleCrossAds();
		m_Config = config;
		b_IsLevelSkin = isLevelSkin;
		if (!isLevelSkin)
		{
			Im_Mask.color = Color.white;
			GetComponent<Animation>().enabled = true;
			m_Spine.GetComponent<SpineAutoAttach>().forceSetSkin = config;
			m_Spine.GetComponent<SpineAutoAttach>().enabled = true;
		}
		else
		{
			StartCoroutine(ShowText(LocalizationSetting.Instance.GetString("2008")));
			m_Spine.transform.parent.gameObject.SetActive(false);
		}
		// The second argument marks the step: 0 on open, 1 on the video button and 2 after a
		// successful ad. The last argument is 1 for the level path and 2 for the panel path.
		MagicTavernHelper.Track("itemPopup", 0, m_Config.Key, b_IsLevelSkin ? 1 : 2);
	}

	void ShowGetSkin()
	{
		Root_Bottom.SetActive(false);
		SkinManager.Instance.AddSkin(m_Config.Key);
		SkinManager.Instance.SetUseSkin(m_Config.Key);
		m_Spine.GetComponent<Animator>().SetTrigger("action");
		// Stops any typing started in Open so the two lines don't interleave on the same label.
		StopAllCoroutines();
		StartCoroutine(ShowText(LocalizationSetting.Instance.GetString("2009")));
		Btn_Close.interactable = true;
		// Invoke finds Close by its name string, so renaming Close would silently stop this timed
		// close.
		Invoke("Close", 3);
		Root_Effect.SetActive(true);
	}

	private IEnumerator ShowText(string str)
	{
		Label_Dialog.text = "";
		for (int i = 0; i < str.Length; i++)
		{
			Label_Dialog.text += str[i].ToString();
			yield return new WaitForSeconds(0.05f);
		}
	}

	public void ButtonEvent_VideoGet()
	{
		Common.PlaySoundEffect("Common:button");
		TUtility.Vibrate(1);
		MagicTavernHelper.Track("itemPopup", 1, m_Config.Key, b_IsLevelSkin ? 1 : 2);
		// The ad type depends on where the popup came from; only a true result grants the skin.
		AdsManager.ShowRewardAds(!b_IsLevelSkin ? AdsManager.ERewardVideoType.SpecialSkinFromSkinPanel : AdsManager.ERewardVideoType.SpecialSkinFromLevelFinish, null, (bool success) =>
		{
			if (success)
			{
				ShowGetSkin();
				MagicTavernHelper.Track("itemPopup", 2, m_Config.Key, b_IsLevelSkin ? 1 : 2);
				MagicTavernHelper.Track("getItem", m_Config.Key, b_IsLevelSkin ? 3 : 4);
			}
		});
	}

	public void ButtonEvent_NoThanks()
	{
		Common.PlaySoundEffect("Common:button");
		TUtility.Vibrate(1);
		UIManager.ShowCrossAds();
		Close();
	}
}
