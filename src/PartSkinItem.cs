/*
 * One cell of the skin shop grid. Init fills it from a SkinConfig and from the owned state kept by
 * SkinManager. The click handler either equips an owned skin or unlocks one by rewarded video or
 * coins. Selection then goes to UISkin.Instance.SetSkinSelect, which clears the previous cell's
 * highlight and records the skin in use, so the skin window must exist when a cell is clicked.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

public class PartSkinItem : MonoBehaviour
{
	public GameObject Root_Price;
	public GameObject Root_Video;
	public Image Im_Icon;
	public Image Im_Select;
	public Text Label_Price;

	public SkinConfig m_Config;

	/// <summary>
	/// Selection is stored only as the active state of the highlight image, so reading it right
	/// after Init tells whether this cell holds the skin in use.
	/// </summary>
	public bool IsSelect
	{
		get => Im_Select.gameObject.activeSelf;
		set => Im_Select.gameObject.SetActive(value);
	}

	public void Init(SkinConfig config)
	{
		m_Config = config;
		if (SkinManager.Instance.CheckSkinOwn(m_Config.Key))
		{
			// ▲已拥有
			Root_Price.SetActive(false);
			Root_Video.SetActive(false);
		}
		else
		{
			// ▲未拥有
			Root_Price.SetActive(!m_Config.IsVideoGet);
			Root_Video.SetActive(m_Config.IsVideoGet);
			// The price text is set only for unowned skins; for video skins it is filled but stays
			// hidden under Root_Price.
			Label_Price.text =$"{m_Config.Price}";
		}
		Im_Icon.sprite = Resources.Load<Sprite>(m_Config.Icon);
		Im_Icon.SetNativeSize();
		Im_Select.gameObject.SetActive(m_Config.Key == SkinManager.Instance.UseSkin);
	}

	public void ButtonEvent_Click()
	{
		Common.PlaySoundEffect("Common:button");
		TUtility.Vibrate(1);
		if (SkinManager.Instance.CheckSkinOwn(m_Config.Key))
		{
			// Clicking the skin already in use does nothing beyond the sound and vibration.
			if (SkinManager.Instance.UseSkin != m_Config.Key)
			{
				// ▲设置皮肤
				UISkin.Instance.SetSkinSelect(this);
			}
		}
		else
		{
			if (m_Config.IsVideoGet)
			{
				// ▲视频解锁
				AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.VideoGetSkin, null, (bool success) =>
				{
					// A false result leaves the cell priced and unowned.
					if (success)
					{
						SkinManager.Instance.AddSkin(m_Config.Key);
						UISkin.Instance.SetSkinSelect(this);
						Root_Price.SetActive(false);
						Root_Video.SetActive(false);
						MagicTavernHelper.Track("getItem", m_Config.Key , 2);
					}
				});
			}
			else
			{
				// ▲金币解锁
				if (GameData.GetCoin() < m_Config.Price)
				{
					UIManager.Instance.CreatFloatingTips(LocalizationSetting.Instance.GetString("1034"));
					return;
				}
				// The balance check comes first, so a short balance shows only the tip and changes
				// nothing.
				GameData.SetCoin(-m_Config.Price);
				SkinManager.Instance.AddSkin(m_Config.Key);
				UISkin.Instance.SetSkinSelect(this);
				Root_Price.SetActive(false);
				Root_Video.SetActive(false);
				// The last argument tells the unlock paths apart: 1 here for coins, 2 for the
				// video path above.
				MagicTavernHelper.Track("getItem", m_Config.Key, 1);
			}
		}
	}
}
