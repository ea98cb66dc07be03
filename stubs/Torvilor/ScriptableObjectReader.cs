// Stands in for the studio SDK's TORVILOR settings reader: IScriptableObjectReader<,>, SettingReader and SettingAsset (Resources/SettingAsset).
using UnityEngine;

namespace TORVILOR
{
    /// <summary>Loads the asset of TAsset once from Resources, under its type name.</summary>
    public class IScriptableObjectReader<TReader, TAsset>
        where TAsset : UnityEngine.ScriptableObject
    {
        static TAsset s_Asset;

        public static TAsset ScriptableObject
        {
            get
            {
                if (s_Asset == null)
                {
                    s_Asset = Resources.Load<TAsset>(typeof(TAsset).Name);
                }
                return s_Asset;
            }
        }
    }

    public class SettingReader : IScriptableObjectReader<SettingReader, SettingAsset>
    {
    }

    public class SettingAsset : ScriptableObject
    {
        public SystemLanguage Language = SystemLanguage.English;
    }
}
