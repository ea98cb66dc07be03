/*
 * Keeps the player's skin state (owned skins, skin in use, shown index and a 0 to 100 progress
 * value) in one SkinOwn object saved as JSON in PlayerPrefs. Awake sets the static Instance and
 * loads, so Instance is unset until this object wakes. Every changing method except
 * ResetSkinProgress saves at once, and SetUseSkin also raises OnUseSkinChange.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
    public class SkinOwn
    {
        public int ShowIndex;

        public int ProgressValue;

        public string UseSkin;

        public List<string> Own = new List<string>();

        public SkinOwn(string defaultKey)
        {
            UseSkin = defaultKey;
            ProgressValue = 0;
            ShowIndex = 0;

        }
    }

    public class SkinManager : MonoBehaviour
    {
        private const string DATE_KEY = "PlayerSkinData";


        public static SkinManager Instance { get; private set; }

        private SkinOwn m_SkinOwn;

        public System.Action OnUseSkinChange;

        public int ShowIndexValue => m_SkinOwn.ShowIndex;

        public int CurrentProgressValue => m_SkinOwn.ProgressValue;

        public string UseSkin => m_SkinOwn.UseSkin;


        private bool _IsNewUnlock;

        /// <summary>
        /// Read-once flag: the first read after AddSkin adds a new key returns true and clears it,
        /// so later reads return false until the next unlock.
        /// </summary>
        public bool IsNewUnlock
        {
            get {
                if(_IsNewUnlock)
                {
                    _IsNewUnlock = false;
                    return true;
                }

                return false;
            }
        }

        void Awake()
        {
            Instance = this;

            Load();
        }

        public void Load()
        {
            var content = PlayerPrefs.GetString(DATE_KEY, "");
            if(string.IsNullOrEmpty(content))
            {
                // With nothing saved, the player starts with the default skin in use, no owned
                // skins, and index and progress 0.
                m_SkinOwn = new SkinOwn(SkinSetting.Instance.DefaultSkin.Key);
            }
            else
            {
                m_SkinOwn = JsonUtility.FromJson<SkinOwn>(content);
            }
        }

        public void Save()
        {
            var content = JsonUtility.ToJson(m_SkinOwn);
            PlayerPrefs.SetString(DATE_KEY, content);
            PlayerPrefs.Save();
        }

        public void ResetSkinProgress()
        {
            m_SkinOwn.ProgressValue = 0;

        }

        public int AddProgress(int value)
        {
            // Progress is clamped to 0..100; reaching 100 resets it to 0, but the clamped value is
            // returned, e.g. 90 plus 15 returns 100 while 0 is stored.
            int progress = m_SkinOwn.ProgressValue = Mathf.Clamp((m_SkinOwn.ProgressValue + value), 0, 100);

            if (m_SkinOwn.ProgressValue >= 100)
                ResetSkinProgress();
            Save();
            return progress;
        }

        public void AddSkin(string key)
        {
            // Duplicates are ignored and do not set the new-unlock flag.
            if (m_SkinOwn.Own.Contains(key))
                return;

            m_SkinOwn.Own.Add(key);
            _IsNewUnlock = true;
            Save();

        }

        public void SetShowSkinIndex( int index)
        {
            // Indices at or past the skin count fall back to 0.
            if(index >= SkinSetting.Instance.Skins.Length)
                m_SkinOwn.ShowIndex = 0;
            else
                m_SkinOwn.ShowIndex = index;

            Save();
        }
        public bool CheckSkinOwn(string key)
        {
            return ( m_SkinOwn.Own.Contains(key) || SkinSetting.Instance.DefaultSkin != null && key == SkinSetting.Instance.DefaultSkin.Key);
        }

        public int GetOwnSkinCount()
        {
            // The extra one counts the default skin, which CheckSkinOwn treats as owned without it
            // being in Own.
            return m_SkinOwn.Own.Count + 1;
        }

        public void SetUseSkin(string key)
        {
            m_SkinOwn.UseSkin = key;
            Save();
            if (OnUseSkinChange != null)
                OnUseSkinChange();
        }
    }
