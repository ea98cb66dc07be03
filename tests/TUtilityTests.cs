/*
 * Checks TUtility helpers: time text, weighted random draws, the iPhone X check, the vibration
 * switch, timed particle removal, a two-speed comparison and whether the pointer is over a UI
 * collider. Each test sets what the helper reads, such as a seeded Random, WJUtils.DeviceType, the
 * vibrate setting or the mouse. It then asserts on the result or on what WJUtils recorded.
 */
using System.Collections.Generic;
using System.Linq;
using TORVILOR;
using UnityEngine;
using Xunit;

public class TUtilityTests : GameTest
{
    [Fact]
    public void TimeFormatsPadMinutesAndHours()
    {
        // 125 seconds is 2 minutes 5 seconds, and 3725 is 1 hour 2 minutes 5 seconds, each part
        // padded to two digits.
        Assert.Equal("02:05", TUtility.GetTimeLED_Min(125));
        Assert.Equal("01:02:05", TUtility.GetTimeLED_Hour(3725));
    }

    [Fact]
    public void DayFormatsUseTheLocalizedDayLabel()
    {
        // 90061 = 86400 + 3600 + 60 + 1, one day and 01:01:01. A negative total gives all zeros.
        Assert.Equal("1d 01:01:01", TUtility.GetTimeLED_Day(90061));
        Assert.Equal("0d 00:00:00", TUtility.GetTimeLED_Day(-5));
        // From one whole day up, only the day count shows, so 172805 gives "2d". Below a day, the
        // value shows as hours, minutes and seconds.
        Assert.Equal("2d", TUtility.GetTimeLED_DayToHour(2 * 86400 + 5));
        Assert.Equal("23:59:59", TUtility.GetTimeLED_DayToHour(86399));
        Assert.Equal("00:00:00", TUtility.GetTimeLED_DayToHour(-1));
        IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject.Language = SystemLanguage.Chinese;
        Assert.Equal("1天", TUtility.GetTimeLED_DayToHour(86400));
    }

    [Fact]
    public void WeightedDrawsFollowTheWeights()
    {
        // The fixed seed keeps the 400 draws the same on every run, so the range check holds
        // steadily.
        Random.InitState(7);
        var a = new[] { new AwardConfig { Weight = 0 }, new AwardConfig { Weight = 1 }, new AwardConfig { Weight = 3 } };
        var drawn = Enumerable.Range(0, 400).Select(_ => TUtility.GetRandomAwardByMulti(a)).ToList();
        Assert.DoesNotContain(a[0], drawn);
        // With weights 0, 1 and 3, the weight-3 award is expected about 3 times in 4, or 300 of
        // 400, and 250 to 350 is allowed. Weight 0 never comes up.
        Assert.InRange(drawn.Count(x => x == a[2]), 250, 350);
        var ignore = new List<AwardConfig> { a[1] };
        // Ignoring a[1] leaves a[2] as the only positive weight, so it is drawn every time.
        Assert.All(Enumerable.Range(0, 50), _ => Assert.Same(a[2], TUtility.GetRandomAwardByMulti(a, ignore)));

        var wins = Enumerable.Range(0, 400).Select(_ => TUtility.GetAwardIndexByWeight(a)).ToList();
        Assert.True(wins.Count(i => i == 2) > wins.Count(i => i == 1) && wins.Count(i => i == 1) > wins.Count(i => i == 0));
        // Asking for 3 of 3 gives three different awards, so the zero-weight one is included too.
        // Sorting likewise keeps all three.
        Assert.Equal(3, TUtility.GetRandomAwardByWeight(a, 3).Distinct().Count());
        Assert.Equal(3, TUtility.GetSortAwardByWeight(a).Distinct().Count());
    }

    [Fact]
    public void IphoneXCheckAndVibrationFollowTheDeviceAndTheSwitch()
    {
        WJUtils.DeviceType = "iPhoneXR";
        Assert.True(TUtility.IsIphoneXSeries());
        WJUtils.DeviceType = "iPhone8";
        Assert.False(TUtility.IsIphoneXSeries());

        // The first call records strength 1. After SetVibrate(false) the second call records
        // nothing.
        TUtility.Vibrate(1);
        GameData.SetVibrate(false);
        TUtility.Vibrate(2);
        Assert.Equal(new[] { 1 }, WJUtils.ImpactFeedbacks);
    }

    [Fact]
    public void ParticleIsMadeUnderItsParentAndGoneAfterItsDuration()
    {
        var parent = new GameObject("Effects").transform;
        // The particle is parented under Effects and destroyed between 0.9 and 1.1 seconds after
        // it is made. A destroyed Unity object tests as false.
        var particle = TUtility.CreatParticle("Sparkle", parent);
        Assert.Same(parent, particle.transform.parent);
        EngineHost.Run(0.9f);
        Assert.True(particle);
        EngineHost.Run(0.2f);
        Assert.False(particle);
    }

    [Fact]
    public void SpeedCheckNeedsBothSpeedsOverTheThresholdAndTheOtherFasterWhenAlongside()
    {
        // Head-on, the same two speeds pass with 3 as the third vector and fail with 0.5.
        Assert.True(TUtility.CheckDeadObjectSpeed(new Vector2(1, 0), new Vector2(-2, 0), new Vector2(3, 0)));
        Assert.False(TUtility.CheckDeadObjectSpeed(new Vector2(1, 0), new Vector2(-2, 0), new Vector2(0.5f, 0)));
        // Moving the same way, the check holds when the second speed is the faster one (3 against
        // 1.5) and fails when the first is faster (4 against 3).
        Assert.True(TUtility.CheckDeadObjectSpeed(new Vector2(1.5f, 0), new Vector2(3, 0), new Vector2(1.5f, 0)));
        Assert.False(TUtility.CheckDeadObjectSpeed(new Vector2(4, 0), new Vector2(3, 0), new Vector2(1.5f, 0)));
    }

    [Fact]
    public void PointerIsOverUiOnlyWhileHeldOnAUiLayerCollider()
    {
        // A MainCamera-tagged camera faces a UI-layer collider 10 units ahead, under the pointer
        // at the screen centre.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        var panel = new GameObject("Panel") { layer = LayerMask.NameToLayer("UI") };
        panel.transform.position = new Vector3(0, 0, 10);
        panel.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
        EngineHost.SetMousePosition(new Vector2(Screen.width / 2, Screen.height / 2));
        EngineHost.Frame();
        Assert.False(TUtility.CheckMouseOnPointUI());

        // Only with button 0 held does the pointer count as over the UI. Taking the collider off
        // the UI layer makes it false at once, without another frame.
        EngineHost.SetMouseButton(0, true);
        EngineHost.Frame();
        Assert.True(TUtility.CheckMouseOnPointUI());
        panel.layer = 0;
        Assert.False(TUtility.CheckMouseOnPointUI());
    }
}
