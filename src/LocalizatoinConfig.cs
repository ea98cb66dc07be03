using UnityEngine;
using TORVILOR;

namespace UI.Localization
{
    /// <summary>
    /// A value in Chinese and English. Data follows the SDK setting's language, and the object
    /// converts to its value, so a config can stand where a string is expected.
    /// </summary>
    public class LocalizationObject<T> : ScriptableObject
    {
        public T Chinese;
        public T English;

        public T Data
        {
            get
            {
                // Same split as LocalizationSetting's font: every Chinese variant reads Chinese,
                // all other languages read English.
                switch (IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language)
                {
                    case SystemLanguage.Chinese:
                    case SystemLanguage.ChineseSimplified:
                    case SystemLanguage.ChineseTraditional:
                        return Chinese;
                    default:
                        return English;
                }
            }
        }

        public static implicit operator T(LocalizationObject<T> obj)
        {
            return obj == null ? default(T) : obj.Data;
        }
    }

    /// <summary>
    /// 多语言文本: one text of LocalizationSetting, an asset of its own. Its asset name is the key
    /// that GetString looks up, e.g. "2004".
    /// </summary>
    [CreateAssetMenu(menuName = "Game Config/Localization")]
    public class LocalizatoinConfig : LocalizationObject<string>
    {
    }
}
