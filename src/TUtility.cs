/*
 * Static helpers that format second counts as clock text, make weighted random picks from
 * AwardConfig arrays, and run small device, input and physics checks. Most weighted helpers share
 * one scheme: each award gets a random score scaled by its weight plus one, the scores are sorted
 * from high to low, and the caller takes the first entry, the first count entries, or the whole
 * order. GetRandomAwardByMulti instead draws from a list where each index repeats by weight.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
public static class TUtility
{    
    /// <summary>
    /// The input is local time from DateTime.Now.
    /// </summary>
    public static long TimestampNow { get { return MagicTavernHelper.ConvertToUnixTimestamp(DateTime.Now); } }
    /// <summary>
    /// 将10进制的秒数转换为分秒格式的时间
    /// </summary>
    public static string GetTimeLED_Min(int total)
    {
        // Minutes are not capped at 59: 125 gives 02:05 and 3700 gives 61:40.
        var s = total % 60;
        var m = total / 60;
        return string.Format("{0}:{1}", m.ToString().PadLeft(2, '0'), s.ToString().PadLeft(2, '0'));
    }

    /// <summary>
    /// 将10进制的秒数转换为时分秒格式的时间
    /// </summary>
    public static string GetTimeLED_Hour(int total)
    {
        // 3725 splits into 1 h, 2 min and 5 s and prints 01:02:05.
        var h = total / 3600;
        total = total % 3600;

        var m = total / 60;
        var s = total % 60;

        return string.Format("{0}:{1}:{2}", h.ToString().PadLeft(2, '0'), m.ToString().PadLeft(2, '0'), s.ToString().PadLeft(2, '0'));
    }

    /// <summary>
    /// 将10进制的秒数转换为天时分秒格式的时间
    /// </summary>
	public static string GetTimeLED_Day(int total)
	{
        // Negative input clamps to zero; 90061 gives 1 day and 01:01:01, with the day unit taken
        // from localization.
        if (total < 0)
            total = 0;
        var d = total / 86400;
        total = total % 86400;

        var h = total / 3600;
        total = total % 3600;

        var m = total / 60;
        var s = total % 60;

        return string.Format("{0}{1} {2}:{3}:{4}", d, LocalizationSetting.Instance.GetString("2087"), h.ToString().PadLeft(2, '0'), m.ToString().PadLeft(2, '0'), s.ToString().PadLeft(2, '0'));
	}

    /// <summary>
    /// 将10进制的秒数转换为天或时分秒格式的时间
    /// </summary>
    public static string GetTimeLED_DayToHour(int total)
    {
        if (total < 0)
            total = 0;
        var d = total / 86400;
        // At a day or more, only whole days are printed, so 172799 seconds shows as 1 day.
        if(d > 0)
        {
            return string.Format("{0}{1}", d, LocalizationSetting.Instance.GetString("2087"));
        }
        total = total % 86400;

        var h = total / 3600;
        total = total % 3600;

        var m = total / 60;
        var s = total % 60;

        return string.Format("{0}:{1}:{2}", h.ToString().PadLeft(2, '0'), m.ToString().PadLeft(2, '0'), s.ToString().PadLeft(2, '0'));
    }

    /// <summary>
    /// 获取权重信息并排序
    /// </summary>
    private static List<KeyValuePair<int, int>> CaculatWeight(AwardConfig[] awards)
    {
        //计算总权重
        int totalWeight = 1;
        
        foreach (AwardConfig award in awards)
        {
            totalWeight += award.Weight;
        }

        //依次生成单个项的权重值
        List<KeyValuePair<int, int>> valueList = new List<KeyValuePair<int, int>>();
        for (int i = 0; i < awards.Length; i++)
        {
            // Adding 1 lets a zero-weight award still score: weights 0 and 3 give totalWeight 4,
            // so the scores are 1×r and 4×r, each with its own r in 0..3.
            int value = (awards[i].Weight + 1) * UnityEngine.Random.Range(0, totalWeight);
            valueList.Add(new KeyValuePair<int, int>(i, value));
        }

        //按照权重生成的数字进行降序排序
        valueList.Sort((kvp1, kvp2) => kvp2.Value - kvp1.Value);
        return valueList;
    }
    /// <summary>
    /// 获取count中不重复的随机物品
    /// </summary>
    public static List<AwardConfig> GetRandomAwardByWeight(AwardConfig[] awards, int count)
    {
        //计算总权重
        int totalWeight = 1;

        foreach (AwardConfig award in awards)
        {
            totalWeight += award.Weight;
        }

        //依次生成单个项的权重值
        List<KeyValuePair<int, int>> valueList = new List<KeyValuePair<int, int>>();
        for (int i = 0; i < awards.Length; i++)
        {
            int value = (awards[i].Weight + 1) * UnityEngine.Random.Range(0, totalWeight);
            valueList.Add(new KeyValuePair<int, int>(i, value));
        }

        //按照权重生成的数字进行降序排序
        valueList.Sort((kvp1, kvp2) => kvp2.Value - kvp1.Value);
        List<AwardConfig> result = new List<AwardConfig>();
        // count must not exceed awards.Length; the entries are distinct indices, so no award
        // repeats.
        for (int i = 0; i < count; i++)
        {
            AwardConfig award = awards[valueList[i].Key];
            result.Add(award);
        }
        return result;
    }
    public static AwardConfig GetRandomAwardByMulti(AwardConfig[] awards, List<AwardConfig> ignore = null)
    {
        List<int> weights = new List<int>();
        //依次按单个项的权重值加入序号
        for (int i = 0; i < awards.Length; i++)
        {
            // Each index appears Weight times, so its chance is its weight over the sum: weights 1
            // and 3 give 25% and 75%.
            for (int j = 0; j < awards[i].Weight; j++)
            {
                weights.Add(i);
            }
        }
        // At least one weight must be positive; otherwise the list is empty and indexing it fails.
        int index = weights[UnityEngine.Random.Range(0, weights.Count)];
        if (ignore != null)
        {
            // The pick is redrawn until it is not in ignore, which keeps the same weighting among
            // the remaining awards.
            while(ignore.Contains(awards[index]))
                index = weights[UnityEngine.Random.Range(0, weights.Count)];
        }
        return awards[index];

    }
    /// <summary>
    /// 获取Award数组中按权重轮盘抽奖到奖品序号信息
    /// </summary>
    public static int GetAwardIndexByWeight(AwardConfig[] awards)
    {
        // Returns the index of the highest-scoring award; awards must not be empty.
        return CaculatWeight(awards)[0].Key;
    }
    public static AwardConfig GetAwardConfigByWeight(AwardConfig[] awards)
    {
        List<KeyValuePair<int, int>> keys = CaculatWeight(awards);

        return awards[keys[0].Key];
    }

    public static AwardConfig[] GetSortAwardByWeight(AwardConfig[] awards)
    {
        List<KeyValuePair<int, int>> keys = CaculatWeight(awards);

        List<AwardConfig> sortAward = new List<AwardConfig>();
        // The order follows the random scores, so it changes from call to call.
        keys.ForEach(x => { sortAward.Add(awards[x.Key]); });
        return sortAward.ToArray();
    }
    public static bool IsIphoneXSeries()
    {
        string device = WJUtils.GetDeviceType();
        // Matches seven exact device names from WJUtils; any other string gives false.
        return device == "iPhoneX" || device == "iPhoneXS" || device == "iPhoneXSMax" || device == "iPhoneXR"
            || device == "iPhone11" || device == "iPhone11Pro" || device == "iPhone11ProMax";
    }
    /// <summary>
    /// 执行粒子效果
    /// </summary>
    /// <param name="pName"></param>
    /// <param name="parent"></param>
    public static ParticleSystem CreatParticle(string pName, Transform parent)
    {
        ParticleSystem particle = UnityEngine.Object.Instantiate(Resources.Load<ParticleSystem>("Particles/" + pName), parent);
        // The instance is destroyed after the system's main duration, counted from creation.
        UnityEngine.Object.Destroy( particle.gameObject, particle.main.duration);
        return particle;
    }
    public static void Vibrate(int intensity = 1)
    {
        // The haptic call is skipped when the vibrate setting is off.
        if (GameData.GetVibrate())
        {
            WJUtils.PlayUIImpactFeedback(intensity);
        }
    }
    public static bool CheckMouseOnPointUI(int mouseButton = 0)
    {
        RaycastHit hit;
        // Returns true only while the button is held and a 3D physics ray from the main camera
        // hits a collider on the UI layer; Physics.Raycast does not hit 2D colliders or canvas
        // elements.
        if (Input.GetMouseButton(mouseButton) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("UI"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public static bool CheckDeadObjectSpeed(Vector2 selfVelocity, Vector2 targetVelocity, Vector2 relativeVelocity)
    {
        // When the velocities point opposite ways (negative dot product), the target's speed and
        // the relative speed must both exceed the threshold; otherwise the target must also be
        // faster than self.
        if(Vector2.Dot(selfVelocity, targetVelocity) < 0)
        {
            return targetVelocity.magnitude > GameSetting.RelativeSpeedThredhold && relativeVelocity.magnitude > GameSetting.RelativeSpeedThredhold;
        }
        else
        {
            return targetVelocity.magnitude > GameSetting.RelativeSpeedThredhold && relativeVelocity.magnitude > GameSetting.RelativeSpeedThredhold
                && targetVelocity.magnitude > selfVelocity.magnitude;
        }
    }
}
