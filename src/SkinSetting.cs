using System;
using UnityEngine;

/// <summary>
/// 皮肤配置: every skin, the default one among them. A skin's atlas is "Skin/" + Key + "_Atlas".
/// </summary>
[CreateAssetMenu(menuName = "Game Config/Skin Setting")]
public class SkinSetting : ScriptableObject
{
    private static SkinSetting _Instance = null;
    public static SkinSetting Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = Resources.Load<SkinSetting>("Skin Setting");
            }
            return _Instance;
        }
    }

    /// <summary>
    /// Key of the skin every player owns from the start; it is one of Skins.
    /// </summary>
    [SerializeField]
    private string DefaultSkinKey;

    /// <summary>
    /// All skins in unlock order (UIGameOver's progress skin is the first one not owned); the skin
    /// screen shows them by IndexUI instead.
    /// </summary>
    public SkinConfig[] Skins = new SkinConfig[0];

    public SkinConfig DefaultSkin
    {
        get
        {
            int index = GetSkinIndex(DefaultSkinKey);
            return index < 0 ? null : Skins[index];
        }
    }

    /// <summary>
    /// Place of the skin in Skins, or -1.
    /// </summary>
    public int GetSkinIndex(string key)
    {
        return Array.FindIndex(Skins, x => x.Key == key);
    }
}

/// <summary>
/// 单个皮肤
/// </summary>
[Serializable]
public class SkinConfig
{
    public string Key;
    /// <summary>
    /// Coins to buy it, when it is not got by video.
    /// </summary>
    public int Price;
    /// <summary>
    /// Unlocked by a reward video instead of coins.
    /// </summary>
    public bool IsVideoGet;
    /// <summary>
    /// Resources path of the icon sprite.
    /// </summary>
    public string Icon;
    /// <summary>
    /// Place on the skin screen, three a row.
    /// </summary>
    public int IndexUI;
}
