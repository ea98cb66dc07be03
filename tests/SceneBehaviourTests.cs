/*
 * Runs each scene behaviour over engine frames of chosen lengths, then checks the transform,
 * material, UV rect, animation, children or collider it leaves behind. Test objects come from
 * Make, which names them after the component and can place and parent them. Switch builds a
 * ButtonOnOff tied to its two clips, and Near compares vectors within 0.001. Frame advances one
 * frame, and Run covers a span in steps of the given length, so per-second rates can be checked
 * with simple numbers.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// JOBS.md 24: the behaviours put on scene objects, run on the stand-in's frames.
public class SceneBehaviourTests : GameTest
{
    static T Make<T>(Vector3 pos = default, Transform parent = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent);
        go.transform.position = pos;
        return go.AddComponent<T>();
    }
    static Animation Clips(GameObject go, params string[] names)
    {
        var a = go.AddComponent<Animation>();
        // ClampForever keeps a clip in the playing state after its end, so IsPlaying checks do not
        // depend on clip length.
        foreach (var n in names) a.AddClip(new AnimationClip { name = n, wrapMode = WrapMode.ClampForever }, n);
        return a;
    }
    static ButtonOnOff Switch(out Animation anim)
    {
        var sw = Make<ButtonOnOff>();
        sw.m_Animation = anim = Clips(sw.gameObject, "UIButton_OnOff_On", "UIButton_OnOff_Off");
        return sw;
    }
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"{expected} != {actual}");

    [Fact]
    public void AutoRotateTurnsBySpeedPerSecond()
    {
        var spin = Make<AutoRotate>();
        spin.speed = new Vector3(0, 0, 90);
        EngineHost.Run(1f);
        // 90 degrees per second for one second gives z of 90.
        Assert.Equal(90f, spin.transform.eulerAngles.z, 2);
    }

    [Fact]
    public void RotateAroundTurnsByAnglePerFrameAndKeepsUpright()
    {
        var target = new GameObject("T").transform;
        target.position = new Vector3(1, 0, 0);
        // Both start one unit right of the target, and only upright keeps its up axis.
        RotateAround upright = Make<RotateAround>(new Vector3(2, 0, 0)), turning = Make<RotateAround>(new Vector3(2, 0, 0));
        upright.Target = turning.Target = target;
        upright.AngleSpeed = turning.AngleSpeed = 45;
        upright.KeepUp = true;
        EngineHost.Frame(0.1f);
        // Two frames of 45 degrees each turn both 90 degrees around the target, despite different
        // frame lengths, so the turn is per frame: (1,0) offset becomes (0,1), giving (1,1,0).
        EngineHost.Frame(0.5f);
        Near(new Vector3(1, 1, 0), upright.transform.position);
        Near(Vector3.up, upright.transform.up);
        // Without KeepUp, the 90-degree turn also rotates the object's up to -x.
        Near(new Vector3(-1, 0, 0), turning.transform.up);
    }

    [Fact]
    public void GridRotateAroundSpacesChildrenAroundTheCenter()
    {
        var grid = Make<GridRotateAround>(new Vector3(0, 2, 0));
        grid.Center = new GameObject("C").transform;
        grid.SpaceAngle = 90;
        for (int i = 0; i < 4; i++) new GameObject("c" + i).transform.SetParent(grid.transform);
        grid.GridItem();
        // With 90 degrees between children, child 1 is turned 90 degrees, so its up points to -x.
        Near(new Vector3(-1, 0, 0), grid.transform.GetChild(1).up);
        grid.ResetRotate = true;
        grid.GridItem();   // again from the start, not from the last spot
        Near(new Vector3(-2, 0, 0), grid.transform.GetChild(1).position);
        // With ResetRotate, child 1 sits 90 degrees round the center from the grid's spot at
        // (0,2,0), at (-2,0,0), and child 3 at 270 degrees lands at (2,0,0).
        Near(new Vector3(2, 0, 0), grid.transform.GetChild(3).position);
        Near(Vector3.up, grid.transform.GetChild(1).up);
    }

    [Fact]
    public void TrignometricRotationSwingsAroundItsStartAngle()
    {
        var swing = Make<TrignometricRotation>();
        swing.transform.localEulerAngles = new Vector3(0, 0, 10);
        swing.AngleLimit = new Vector3(0, 0, 20);
        // A frequency of pi/2 per second peaks the sine at one second, adding the 20-degree limit
        // to the start angle of 10 for 30.
        swing.RotationFrequency = new Vector3(0, 0, Mathf.PI / 2);
        var still = Make<TrignometricRotation>();
        still.transform.localEulerAngles = new Vector3(0, 0, 10);
        still.AngleLimit = new Vector3(0, 0, 20);
        EngineHost.Run(1f, 0.25f);
        Assert.Equal(30f, swing.transform.localEulerAngles.z, 2);
        EngineHost.Run(2f, 0.25f);
        // Two more seconds reach three in total, where the sine is -1: 10 minus 20 is -10, read
        // back as 350.
        Assert.Equal(350f, swing.transform.localEulerAngles.z, 2);
        // With zero frequency, the offset stays zero and the start angle holds.
        Assert.Equal(10f, still.transform.localEulerAngles.z, 2);
    }

    [Fact]
    public void ForceUpDirectCancelsTheParentsTurn()
    {
        var parent = new GameObject("P").transform;
        parent.eulerAngles = new Vector3(0, 0, 30);
        var child = Make<ForceUpDirect>(default, parent);
        child.transform.localEulerAngles = new Vector3(0, 0, 20);
        EngineHost.Frame();
        // The parent's 30 degrees plus the local 20 would tilt the child 50 degrees; after one
        // frame its up is world up again.
        Near(Vector3.up, child.transform.up);
    }

    [Fact]
    public void ScrollRawUVMovesTheUVRectBySpeed()
    {
        var raw = Make<RawImage>();
        raw.gameObject.AddComponent<ScrollRawUV>().Speed = new Vector2(0.5f, -0.25f);
        EngineHost.Run(2f, 0.5f);
        // Two seconds at (0.5, -0.25) per second move the rect's position to (1, -0.5) and leave
        // its size at 1 by 1.
        Assert.Equal(new Rect(1f, -0.5f, 1f, 1f), raw.uvRect);
    }

    [Fact]
    public void RotateUVTurnsTheMaterialAngleAndWraps()
    {
        var mesh = Make<MeshRenderer>();
        mesh.sharedMaterial = new Material(Shader.Find("UV"));
        mesh.gameObject.AddComponent<RotateUV>().Speed = 90;
        EngineHost.Frame(1f);
        // 90 degrees per second for one second is stored in radians as pi/2.
        Assert.Equal(Mathf.PI / 2, mesh.material.GetFloat("_Angle"), 4);
        EngineHost.Run(3f, 1f);
        // Three more seconds make 360 degrees in total, which wraps back to zero.
        Assert.Equal(0f, mesh.material.GetFloat("_Angle"));
    }

    [Fact]
    public void WaterCreatorSpawnsDropsInRangeThatExpireUntilTapped()
    {
        var creator = Make<WaterCreator>(new Vector3(5, 5, 0));
        var audio = creator.gameObject.AddComponent<AudioSource>();
        audio.clip = AudioClip.Create("water", 1, 1, 1, false);
        audio.loop = true;
        creator.Obj_Water = new GameObject("Drop");
        creator.creatInterval = 0.2f;
        creator.lifeTime = 0.6f;
        creator.creatRange = new Vector2(1, 1);
        // A first frame of 0.25 s passes the 0.2 s interval once, giving one drop and starting the
        // looping sound.
        EngineHost.Frame(0.25f);
        Assert.True(audio.isPlaying);
        Assert.Equal(1, creator.transform.childCount);
        var p = creator.transform.GetChild(0).position;
        // A range of (1,1) places drops within half a unit either side of the creator at (5,5).
        Assert.InRange(p.x, 4.5f, 5.5f);
        Assert.InRange(p.y, 4.5f, 5.5f);
        EngineHost.Run(0.75f, 0.25f);   // four drops made, the first one gone after its 0.6 s
        // Three children left means expired drops are removed from the hierarchy, not just hidden.
        Assert.Equal(3, creator.transform.childCount);
        creator.SendMessage("TapClose");
        EngineHost.Run(1f, 0.25f);
        Assert.False(audio.isPlaying);
        // After TapClose no new drops come, the sound stops, and the remaining drops expire within
        // the second.
        Assert.Equal(0, creator.transform.childCount);
    }

    [Fact]
    public void WaterCameraDrawsTheCameraImageIntoTheTarget()
    {
        var cam = Make<Camera>();
        cam.backgroundColor = Color.red;
        cam.targetTexture = new RenderTexture(2, 2, 0);
        cam.gameObject.AddComponent<WaterCamera>().waterMaterial = new Material(Shader.Find("Water"));
        cam.Render();
        RenderTexture.active = cam.targetTexture;
        var read = new Texture2D(2, 2);
        read.ReadPixels(new Rect(0, 0, 2, 2), 0, 0);
        // The camera clears its 2 by 2 target to red, and reading it back through
        // RenderTexture.active shows the water pass kept that colour.
        Assert.Equal(Color.red, read.GetPixel(1, 1));
    }

    [Fact]
    public void ButtonOnOffFlipsPlaysItsClipAndTells()
    {
        var sw = Switch(out var anim);
        bool? told = null;
        sw.OnChangeState = on => told = on;
        // Setting the default state neither plays a clip nor calls OnChangeState; only clicks do.
        sw.SetDefaultState(true);
        Assert.True(sw.IsOn);
        Assert.False(anim.isPlaying);
        Assert.Null(told);
        sw.ButtonEvent_Click();
        Assert.False(sw.IsOn);
        Assert.False(told);
        // Each click flips IsOn, plays the clip named for the new state, and passes that state to
        // the listener.
        Assert.True(anim.IsPlaying("UIButton_OnOff_Off"));
        sw.ButtonEvent_Click();
        Assert.True(told);
        Assert.True(anim.IsPlaying("UIButton_OnOff_On"));
    }

    [Fact]
    public void ButtonClickAnimationBouncesOnlyInteractableButtons()
    {
        var button = Make<Button>();
        var anim = Clips(button.gameObject, "UIBtn_Click_ScaleBounce");
        button.gameObject.AddComponent<ButtonClickAnimation>();
        // The frame runs the component's startup before any click is sent.
        EngineHost.Frame();
        void Click() => ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        button.interactable = false;
        // The same click is sent both times; only interactable decides whether the bounce plays.
        Click();
        Assert.False(anim.isPlaying);
        button.interactable = true;
        Click();
        Assert.True(anim.IsPlaying("UIBtn_Click_ScaleBounce"));
    }

    [Fact]
    public void AnimationEventInvokeCallsTheTargetOnTheNextFrame()
    {
        var sw = Switch(out _);
        var relay = sw.gameObject.AddComponent<AnimationEventInvoke>();
        relay.Target = sw;
        relay.DoEvent("ButtonEvent_Click");
        // The call by name is held back, so the switch is still off right after DoEvent.
        Assert.False(sw.IsOn);
        EngineHost.Frame();
        Assert.True(sw.IsOn);
    }

    [Fact]
    public void IgnoreXAdaptiveRaisesTheTopOnlyOnNotchedScreens()
    {
        Object.Instantiate(Resources.Load("UI/UIRoot"));
        var plain = Make<RectTransform>();
        var before = plain.offsetMax;
        plain.gameObject.AddComponent<IgnoreXAdaptive>();
        EngineHost.Frame();
        // The notch flag is turned on only before the second object, so the first shows an
        // unnotched screen leaves offsetMax as it was.
        WJUtils.AndroidNotchSupport = true;
        var notched = Make<RectTransform>();
        notched.gameObject.AddComponent<IgnoreXAdaptive>();
        EngineHost.Frame();
        Assert.Equal(before, plain.offsetMax);
        Assert.Equal(new Vector2(0, 107), notched.offsetMax);
    }

    [Fact]
    public void PlatformHideKeepsOnlyItsPlatformsObjects()
    {
        GameObject Hide(PlatformVersion keep)
        {
            var go = new GameObject("H");
            go.SetActive(false);
            go.AddComponent<PlatformHide>().IgnorePlatform = keep;
            go.SetActive(true);   // Awake with the field set, as a scene object gets it
            return go;
        }
        Assert.True(Hide(GameSetting.AppPlatform).activeSelf);
        // Whatever platform the build targets, keeping a different one deactivates the object; the
        // conditional just picks a platform unequal to AppPlatform.
        Assert.False(Hide(GameSetting.AppPlatform == PlatformVersion.MOBILE ? PlatformVersion.International : PlatformVersion.MOBILE).activeSelf);
    }

    [Fact]
    public void SpriteRAutoColliderSizesTheColliderToTheSpriteWhenGizmosDraw()
    {
        var sr = Make<SpriteRenderer>();
        sr.size = new Vector2(2, 3);
        var box = sr.gameObject.AddComponent<BoxCollider2D>();
        sr.gameObject.AddComponent<SpriteRAutoCollider>();
        EngineHost.Frame();
        EngineHost.DrawGizmos();
        // After the frame and the gizmo pass, the collider has the sprite renderer's 2 by 3 size.
        Assert.Equal(new Vector2(2, 3), box.size);
    }
}
