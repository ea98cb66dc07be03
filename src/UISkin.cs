/*
 * The skin shop window. Start copies the configured skins, orders them by IndexUI and lays them
 * out three per row in the scroll content, highlighting the skin in use without the preview
 * animation. It publishes itself as Instance so item cells can call SetSkinSelect. The banner ad
 * is hidden while the window is open and shown again on Close, which returns to the main menu.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISkin : UIWindowBase
{
	public GameObject Obj_Floor;
	public PartSkinItem Obj_Item;
	[Space]
	public MeshRenderer m_Spine;
	public ScrollRect m_Scroll;
	public Image Im_BG;
	public PlayerInfoItem m_PlayerInfo;

	public static UISkin Instance { get; private set; }
	private PartSkinItem m_CurrentItem;

    protected override void Awake()
    {
		base.Awake();
		Instance = this;
		AdsManager.HideBanner();
	}

    private void Start()
	{
		// Draws the preview mesh one order above this window's depth so it renders over the panel.
		m_Spine.sortingOrder = Depth + 1;
		// ▲创建道具项
		List<SkinConfig> skins = new List<SkinConfig>(SkinSetting.Instance.Skins);
		skins.Sort((x, y) =>
		{
			return x.IndexUI.CompareTo(y.IndexUI);
		});
		GameObject floor = null;
		for (int i = 0; i < skins.Count; i++)
		{
			// A new row starts at indices 0, 3 and 6, so seven skins give rows of 3, 3 and 1.
			if (i % 3 == 0)
			{
				floor = Instantiate(Obj_Floor, m_Scroll.content);
			}
			var item = Instantiate(Obj_Item, floor.transform);
			item.Init(skins[i]);
			if (item.IsSelect)
			{
				// Passing false means opening the window does not trigger the action animation.
				SetSkinSelect(item, false);
			}
		}
		// ▲玩家信息
		m_PlayerInfo = UIManager.CreatPlayerInfoItem(transform);
		LevelConfig level = LevelSetting.Instance.GetLevelByIndex(GameData.GetLevelLastPlay()); 
		LevelSetting.Instance.GetLevelChapter(level);
	}

	private void Update()
	{
	}

	public override void Close()
	{
		base.Close();
		AdsManager.ShowBanner();
		UIManager.Instance.OpenWindow<UIMainMenu>(EUIName.MainMenu);
	}

	/// <summary>
	/// Only one cell stays highlighted because the previous m_CurrentItem is cleared first; the
	/// chosen key is also saved as the skin in use.
	/// </summary>
	public void SetSkinSelect(PartSkinItem item, bool animation = true)
	{
		if (m_CurrentItem != null)
		{
			m_CurrentItem.IsSelect = false;
		}
		m_CurrentItem = item;
		m_CurrentItem.IsSelect = true;
		SkinManager.Instance.SetUseSkin(item.m_Config.Key);
		if (animation)
		{
			m_Spine.GetComponent<Animator>().SetTrigger("action");
		}
	}

	public void ButtonEvent_Close()
	{
		Close();
		Common.PlaySoundEffect("Common:button");
		TUtility.Vibrate(1);
	}
}
