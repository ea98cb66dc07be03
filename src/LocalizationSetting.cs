/*
 * Holds localized text entries and the UI font in a settings asset, which is loaded from Resources
 * the first time Instance is used. The font follows the language from another settings asset and
 * loads in Awake or on first access. OnEnable copies the serialized entry list into a dictionary
 * keyed by entry name, and GetString looks keys up there.
 */
using UnityEngine;
using TORVILOR;
using System.Collections.Generic;
using UI.Localization;

[CreateAssetMenu(menuName = "Game Config/Localization Setting")]
public class LocalizationSetting : ScriptableObject
{

    private static LocalizationSetting _Instance = null;
    public static LocalizationSetting Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Resources.Load returns null when no asset has that name, so Instance can be
                // null.
                _Instance = Resources.Load<LocalizationSetting>("Localization Setting");
            }
            return _Instance;
        }
    }

    [SerializeField]
    private string EnglishFont;
    [SerializeField]
    private string ChineseFont;

    private Font nowFont;

    public Font LocalizationFont
    {
        get
        {
            if (nowFont == null)
            {
                InitFont();
            }
            return nowFont;
        }
    }

    private void Awake()
    {
        InitFont();
    }

    private void OnEnable()
    {
        // Entries that share a name overwrite earlier ones, so the last one in the list wins.
        m_Configs.ForEach(x => Dic_Config[x.name] = x);
    }

    void InitFont()
    {
        // Any of the three Chinese language values selects ChineseFont; every other language falls
        // back to EnglishFont.
        switch (IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                nowFont = Resources.Load<Font>("Font/" + ChineseFont);
                break;
            default:
                nowFont = Resources.Load<Font>("Font/" + EnglishFont);
                break;
        }
    }


    [SerializeField]
    private List<LocalizatoinConfig> m_Configs = new List<LocalizatoinConfig>();
    private Dictionary<string, LocalizatoinConfig> Dic_Config = new Dictionary<string, LocalizatoinConfig>();
    private const string LOCALIZATION_LOST = "Error-Localization Lost: ";

    public string GetString(string key)
    {
        if (Dic_Config.ContainsKey(key))
        {
            return Dic_Config[key];
        }
        else
        {
            Debug.LogError(LOCALIZATION_LOST + ": " + key);
            // A missing key is logged and returned unchanged, so the UI shows the raw key instead
            // of failing.
            return key;
        }
    }

    // *** 若原文存在則回傳否則null ***
    public LocalizatoinConfig GetConfig(string txt)
    {
        // A linear scan matches either language's text and returns the first matching entry.
        foreach(var v in m_Configs)
        {
            if(v.Chinese == txt || v.English == txt) return v;
        }
        return null;
    }

    public void AddConfig(LocalizatoinConfig config)
    {
    }

    public void RemoveConfig(LocalizatoinConfig config)
    {
    }

    public void CheckNullValue() {
    }

    [ContextMenu("Sort")]
    private void SortByID() {
    }

    [ContextMenu("Load All")]
    public void LoadAll() {
    }
}
