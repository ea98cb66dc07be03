/*
 * Keeps per-level statistics and the list of played bonus levels, persisted as one JSON string
 * through GameData. PlayerLevelData uses a dictionary for lookups and copies it to and from a list
 * around Unity serialization. LevelDataManager loads the data on Awake and exposes counters that
 * write back through Save. First-clear figures keep rising until SetLevelClear marks the level,
 * and they are reported only after that.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class PlayerLevelData : ISerializationCallbackReceiver {
    /// <summary>
    /// Serialized mirror of Dic_Data, because JsonUtility does not serialize dictionaries.
    /// </summary>
    [SerializeField] private List<LevelData> List_Data = new List<LevelData>();
    public List<string> List_BonusLevel = new List<string>();

    //運行時產生
    public Dictionary<int, LevelData> Dic_Data = new Dictionary<int, LevelData>();

    public void OnBeforeSerialize()
    {
        // Rebuilt from the dictionary before each serialization, so the JSON always carries the
        // current values.
        List_Data = new List<LevelData>(Dic_Data.Values);
    }

    public void OnAfterDeserialize()
    {
        foreach (var data in List_Data)
        {
            // Assigning through the indexer means a duplicate key in the list keeps its last entry
            // rather than throwing.
            Dic_Data[data.Key] = data;
        }
    }
}
public class LevelDataManager : MonoBehaviour
{
    public static LevelDataManager Instance { get; private set; }

    protected PlayerLevelData m_Data;

    private void Awake() {
        Instance = this;
        Load();
    }
    public void Load() {
        string json = GameData.GetLevelData();
        // When nothing is stored, as on first launch, the manager starts from an empty set.
        if (string.IsNullOrEmpty(json)) {
            m_Data = new PlayerLevelData();
        } else {
            m_Data = JsonUtility.FromJson<PlayerLevelData>(json);
        }
    }
    public void Save() {
        GameData.SetLevelData(JsonUtility.ToJson(m_Data));
    }



    public void AddBonusLevelPlayed(string key) {
        if (m_Data == null) m_Data = new PlayerLevelData();
        if (m_Data.List_BonusLevel.Contains(key)) {
            return;
        }

        m_Data.List_BonusLevel.Add(key);
        Save();
    }
    public bool GetBonusLevelPlayed(string key) {
        if (m_Data == null) return false;
        if (m_Data.List_BonusLevel.Contains(key)) {
            return true;
        }

        return false;
    }


    public void AddPlayTimes(int key) {
        if (m_Data == null) m_Data = new PlayerLevelData();
        if (m_Data.Dic_Data.ContainsKey(key) == false) {
            m_Data.Dic_Data.Add(key, new LevelData(key));
        }

        // TotalTimes counts every play, but FirstClearTimes counts only plays before the level is
        // marked clear: three plays before SetLevelClear give 3, and later plays raise only
        // TotalTimes.
        m_Data.Dic_Data[key].TotalTimes++;

        if (!m_Data.Dic_Data[key].IsClear) {
            m_Data.Dic_Data[key].FirstClearTimes++;
        }

        Save();
    }
    public void AddReviveTimes(int key) {
        if (m_Data == null) m_Data = new PlayerLevelData();
        if (m_Data.Dic_Data.ContainsKey(key) == false) {
            m_Data.Dic_Data.Add(key, new LevelData(key));
        }

        // Counted and saved only while the level is not yet cleared.
        if (!m_Data.Dic_Data[key].IsClear) {
            m_Data.Dic_Data[key].FirstClearReviveTimes++;
            Save();
        }
    }
    public void AddHintTimes(int key) {
        if (m_Data == null) m_Data = new PlayerLevelData();
        if (m_Data.Dic_Data.ContainsKey(key) == false) {
            m_Data.Dic_Data.Add(key, new LevelData(key));
        }

        if (!m_Data.Dic_Data[key].IsClear) {
            m_Data.Dic_Data[key].FirstClearHintTimes++;
            Save();
        }
    }
    public void SetLevelClear(int key) {
        // Levels never registered through the Add methods are ignored, and the flag is not saved
        // here, so it reaches storage only when a later call runs Save.
        if (m_Data == null) return;
        if (m_Data.Dic_Data.ContainsKey(key) == false) return;

        m_Data.Dic_Data[key].IsClear = true;
    }

    public int GetTotalTimes(int key) {
        if (m_Data == null) return 0;

        if (m_Data.Dic_Data.ContainsKey(key)) {
            return m_Data.Dic_Data[key].TotalTimes;
        }
        return 0;
    }
    public int GetFirstClearTimes(int key) {
        if (m_Data == null) return 0;

        if (m_Data.Dic_Data.ContainsKey(key)) {
            // First-clear figures read 0 until the level is marked clear.
            if (m_Data.Dic_Data[key].IsClear == false) return 0;
            return m_Data.Dic_Data[key].FirstClearTimes;
        }
        return 0;
    }
    public int GetFirstClearReviveTimes(int key) {
        if (m_Data == null) return 0;

        if (m_Data.Dic_Data.ContainsKey(key)) {
            if (m_Data.Dic_Data[key].IsClear == false) return 0;
            return m_Data.Dic_Data[key].FirstClearReviveTimes;
        }
        return 0;
    }
    public int GetFirstClearHintTimes(int key) {
        if (m_Data == null) return 0;

        if (m_Data.Dic_Data.ContainsKey(key)) {
            if (m_Data.Dic_Data[key].IsClear == false) return 0;
            return m_Data.Dic_Data[key].FirstClearHintTimes;
        }
        return 0;
    }
}
