using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡配置: the levels of every A/B group, each group in chapters. Levels holds the levels of the
/// group that GameData.ABGameType names, in play order.
/// </summary>
[CreateAssetMenu(menuName = "Game Config/Level Setting")]
public class LevelSetting : ScriptableObject
{
    private static LevelSetting _Instance = null;
    public static LevelSetting Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load<LevelSetting>("Level Setting");
                if (_Instance != null)
                {
                    _Instance.LoadLevels();
                }
            }
            return _Instance;
        }
    }

    /// <summary>
    /// One list per A/B group; a group with no list of its own plays Mode_Default's.
    /// </summary>
    [SerializeField]
    private List<LevelGroup> m_Groups = new List<LevelGroup>();

    private LevelChapter[] m_Chapters = new LevelChapter[0];

    /// <summary>
    /// All levels of the current group, in play order; a level's Index is its place here.
    /// </summary>
    public List<LevelConfig> Levels { get; private set; } = new List<LevelConfig>();

    /// <summary>
    /// 重新加载关卡: reloads the levels for GameData.ABGameType, e.g. after the debug screen
    /// changes the group.
    /// </summary>
    public static void Init()
    {
        if (Instance != null)
        {
            Instance.LoadLevels();
        }
    }

    private void LoadLevels()
    {
        LevelGroup group = m_Groups.Find(x => x.ABType == GameData.ABGameType);
        if (group == null)
        {
            group = m_Groups.Find(x => x.ABType == GameData.GameModeType.Mode_Default);
        }
        m_Chapters = group == null || group.Chapters == null ? new LevelChapter[0] : group.Chapters;

        Levels = new List<LevelConfig>();
        for (int i = 0; i < m_Chapters.Length; i++)
        {
            m_Chapters[i].ChapterIndex = i;
            foreach (var level in m_Chapters[i].Levels)
            {
                if (level.Index != Levels.Count)
                {
                    Debug.LogError("Level index " + level.Index + " of " + level.SceneName + " is not its place " + Levels.Count);
                }
                Levels.Add(level);
            }
        }
    }

    /// <summary>
    /// The level at index, clamped into the list, so the index stored after the last clear
    /// (Levels.Count) gives the last level. Null only when there are no levels.
    /// </summary>
    public LevelConfig GetLevelByIndex(int index)
    {
        if (Levels.Count == 0) return null;
        return Levels[Mathf.Clamp(index, 0, Levels.Count - 1)];
    }

    /// <summary>
    /// The chapter holding the level (matched by Index), or null.
    /// </summary>
    public LevelChapter GetLevelChapter(LevelConfig level)
    {
        if (level == null) return null;
        return Array.Find(m_Chapters, x => Array.Exists(x.Levels, y => y.Index == level.Index));
    }
}

/// <summary>
/// The chapters of one A/B group.
/// </summary>
[Serializable]
public class LevelGroup
{
    public GameData.GameModeType ABType;
    public LevelChapter[] Chapters;
}

/// <summary>
/// 章节: a run of levels shown together as the main menu's level dots.
/// </summary>
[Serializable]
public class LevelChapter
{
    public LevelConfig[] Levels = new LevelConfig[0];

    /// <summary>
    /// Place of the chapter in its group, from 0; set when the levels load.
    /// </summary>
    public int ChapterIndex { get; set; }
}

/// <summary>
/// 单个关卡
/// </summary>
[Serializable]
public class LevelConfig
{
    /// <summary>
    /// Scene that GameManager.SetConfigToLoadScene loads.
    /// </summary>
    public string SceneName;
    /// <summary>
    /// Place in LevelSetting.Levels, from 0; shown one-based as the level number.
    /// </summary>
    public int Index;
    public ELevelMode Mode;
    /// <summary>
    /// Coins for a win; the reward video gives four times this.
    /// </summary>
    public int Money;
    /// <summary>
    /// Skin progress (of 100) for a first win; 0 gives none.
    /// </summary>
    public int AddSkinProgress;
    /// <summary>
    /// Key of the skin that a win of this level offers, or empty for none.
    /// </summary>
    public string LevelSkinKey;

    public SkinConfig LevelSkin
    {
        get
        {
            if (string.IsNullOrEmpty(LevelSkinKey)) return null;
            int index = SkinSetting.Instance.GetSkinIndex(LevelSkinKey);
            return index < 0 ? null : SkinSetting.Instance.Skins[index];
        }
    }
}
