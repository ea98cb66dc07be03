/*
 * Builds small NodeCanvas scenes in code and runs them, either under GameManager or straight
 * through a DialogueTreeController, with EngineHost advancing frames and time. Fields are filled
 * the way a saved scene fills them: JSON, with object references as instance ids. This is how
 * Trees, branchChoices and branchModes are set. A collision is raised by sending
 * OnCollisionEnter2D to a GModeCollision, whose matched key chooses a ModePlayNode branch. The
 * later tests chain action nodes with Line and check sounds, cameras, transforms, Spine clips and
 * tweens against elapsed time.
 */
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Custom;
using NodeCanvas.DialogueTrees;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using Spine.Unity;
using UnityEngine;
using Xunit;

/// <summary>Levels as GameManager runs them (JOBS.md 3) and the project's dialogue-tree nodes (JOBS.md 5).</summary>
public class DialogueTreeTests : GameTest
{
    // ---- a small level scene ----
    static DialogueTreeController Stage(string name) => new GameObject(name).AddComponent<DialogueTreeController>();

    // Serialized scene data as a scene stores it (object references by instance id).
    static void Set(object o, string json) => JsonUtility.FromJsonOverwrite(json, o);
    /// <summary>
    /// Gives the form JsonUtility reads as a reference to an existing object, for example
    /// {"instanceID":1234}.
    /// </summary>
    static string Ref(Object o) => "{\"instanceID\":" + o.GetInstanceID() + "}";

    // A collision mode with one target object per key.
    static GModeCollision Mode(params string[] keys)
    {
        var mode = new GameObject("Mode").AddComponent<GModeCollision>();
        // Each key gets its own target GameObject with a BoxCollider2D, so Hit can build a
        // Collision2D from target i.
        mode.collisionTargets = keys.Select(k => new GModeCollision.CollisionObject
        { target = new GameObject("Target " + k).AddComponent<BoxCollider2D>().gameObject, key = k }).ToArray();
        return mode;
    }

    // The physics engine reports that target i hit the mode's object.
    static void Hit(GModeCollision mode, int i) =>
        mode.SendMessage("OnCollisionEnter2D", new Collision2D(mode.collisionTargets[i].target.GetComponent<Collider2D>()));

    /// <summary>
    /// A GameOver node with its win flag set; the tests wire these up as the ends of branches.
    /// </summary>
    static GameOver End(DialogueTree tree, bool win) { var n = tree.AddNode<GameOver>(); n.win = win; return n; }

    // Action nodes one after another.
    static void Line(DialogueTreeController ctl, params ActionTask[] tasks)
    {
        Node last = null;
        foreach (var task in tasks)
        {
            var node = ctl.graph.AddNode<ActionNode>();
            node.action = task;
            // Each node is connected to the previous one, in argument order, so the tasks run one
            // after another.
            if (last != null) ctl.graph.ConnectNodes(last, node);
            last = node;
        }
    }

    // A GameManager with these stages as its Trees; after its Start, GameStart as UIGamePlay calls it.
    static GameManager Level(params DialogueTreeController[] stages)
    {
        var gm = new GameObject("GameManager").AddComponent<GameManager>();
        // Trees goes in through JSON so that its references are stored as a scene stores them.
        Set(gm, "{\"Trees\":[" + string.Join(",", stages.Select(Ref)) + "]}");
        // One frame runs GameManager's Start before GameStart is called.
        EngineHost.Frame();
        gm.GameStart();
        return gm;
    }

    // A stage: a mode whose "win" / "lose" targets lead to GameOver(true) / GameOver(false).
    static DialogueTreeController WinLoseStage(GModeCollision mode)
    {
        var ctl = Stage("Stage");
        var play = ctl.graph.AddNode<ModePlayNode>();
        play.targetMode = mode;
        // Choices pair by index with the connections made below: "win" goes to GameOver(true) and
        // "lose" to GameOver(false).
        Set(play, "{\"branchChoices\":[\"win\",\"lose\"]}");
        ctl.graph.ConnectNodes(play, End(ctl.graph, true));
        ctl.graph.ConnectNodes(play, End(ctl.graph, false));
        return ctl;
    }

    /// <summary>
    /// The names of every sound played so far, in order.
    /// </summary>
    static List<string> Played() => WJSound2D.Played.Select(s => s.Name).ToList();

    // ---- JOBS.md 3: GameManager runs the stages ----
    [Fact]
    public void WonStageStartsTheNext_LastWinEndsTheLevel()
    {
        // Each stage has its own mode. After GameStart only the first stage's tree runs.
        GModeCollision m0 = Mode("win", "lose"), m1 = Mode("win", "lose");
        DialogueTreeController s0 = WinLoseStage(m0), s1 = WinLoseStage(m1);
        var gm = Level(s0, s1);
        var results = new List<bool>();
        int starts = 0;
        gm.OnGameOver += results.Add;
        gm.OnLevelStart += () => starts++;
        Assert.True(s0.isRunning);
        Assert.False(s1.isRunning);

        // Hitting target 0 ("win") in stage 0 reports true, moves NowIndex to 1 and starts stage
        // 1. That raises OnLevelStart once.
        Hit(m0, 0);
        Assert.Equal(new[] { true }, results);
        Assert.Equal(1, gm.NowIndex);
        Assert.True(s1.isRunning);
        Assert.Equal(1, starts);

        // Winning the last stage sets IsEnd without starting another stage, so starts stays at 1.
        Hit(m1, 0);
        Assert.Equal(new[] { true, true }, results);
        Assert.True(gm.IsEnd);
        Assert.Equal(1, starts);
    }

    [Fact]
    public void LostStageEndsTheLevel_TreeRestsAtGameOver()
    {
        GModeCollision m0 = Mode("win", "lose"), m1 = Mode("win", "lose");
        DialogueTreeController s0 = WinLoseStage(m0), s1 = WinLoseStage(m1);
        var gm = Level(s0, s1);
        var results = new List<bool>();
        gm.OnGameOver += results.Add;

        // Target 1 ("lose") reports false and leaves NowIndex at 0, and the next stage never
        // starts.
        Hit(m0, 1);
        Assert.Equal(new[] { false }, results);
        Assert.Equal(0, gm.NowIndex);
        Assert.False(s1.isRunning);
        // GameOver never continues: the stage's tree rests at that node.
        Assert.True(s0.isRunning);
        Assert.False(Assert.IsType<GameOver>(s0.graph.currentNode).win);
    }

    // ---- JOBS.md 5: the nodes ----
    [Fact]
    public void ModePlay_KeyPicksItsBranch_EmptyKeyTheFirst_UnknownKeyTheEmptyCatchAllOrTheFirst()
    {
        var mode = Mode("b", "zzz"); // its time-out (3 s) reports the empty key
        var ctl = Stage("Stage");
        var play = ctl.graph.AddNode<ModePlayNode>();
        play.targetMode = mode;
        // levelModeOver makes every finish of this node raise OnLevelModeOver and deactivate
        // HintRoot.
        play.levelModeOver = true;
        // Choices map by index to ends[0], ends[1] and ends[2]. "b" matches index 2; "zzz" matches
        // nothing and falls to the "" catch-all at index 1. The time-out's empty key takes index
        // 0.
        Set(play, "{\"branchChoices\":[\"a\",\"\",\"b\"]}");
        var ends = new[] { End(ctl.graph, false), End(ctl.graph, false), End(ctl.graph, false) };
        foreach (var e in ends) Assert.NotNull(ctl.graph.ConnectNodes(play, e));
        var gm = Level(ctl);
        gm.HintRoot = new GameObject("Hint");
        int modeOver = 0;
        gm.OnLevelModeOver += () => modeOver++;

        Hit(mode, 0);
        Assert.Same(ends[2], ctl.graph.currentNode);
        Assert.False(gm.HintRoot.activeSelf);
        Assert.Equal(1, modeOver);

        // Stopping and restarting the tree runs the node again, so another key can be tried.
        ctl.StopDialogue();
        ctl.StartDialogue();
        Hit(mode, 1);
        Assert.Same(ends[1], ctl.graph.currentNode);

        ctl.StopDialogue();
        ctl.StartDialogue();
        // With no hit, the time-out finishes the mode after 3.1 s, and modeOver reaches 3 over the
        // three runs.
        EngineHost.Run(3.1f);
        Assert.Same(ends[0], ctl.graph.currentNode);
        Assert.Equal(3, modeOver);

        // With no empty entry, an unknown key takes the first branch too.
        Set(play, "{\"branchChoices\":[\"a\",\"b\",\"c\"]}");
        ctl.StopDialogue();
        ctl.StartDialogue();
        // Target 1 is "zzz" again.
        Hit(mode, 1);
        Assert.Same(ends[0], ctl.graph.currentNode);
    }

    [Fact]
    public void MultiModePlay_TheModeThatFinishesPicksItsBranch()
    {
        // Both modes share one key, so only which mode finishes decides the branch.
        GModeCollision m0 = Mode("x"), m1 = Mode("x");
        var ctl = Stage("Stage");
        var multi = ctl.graph.AddNode<MultiModePlayNode>();
        // branchModes[0] and [1] pair by index with the connections to lose and win that follow.
        Set(multi, "{\"branchModes\":[" + Ref(m0) + "," + Ref(m1) + "]}");
        GameOver lose = End(ctl.graph, false), win = End(ctl.graph, true);
        ctl.graph.ConnectNodes(multi, lose);
        ctl.graph.ConnectNodes(multi, win);
        var gm = Level(ctl);
        var results = new List<bool>();
        gm.OnGameOver += results.Add;

        // m1 is index 1, so its finish goes to win and reports true.
        Hit(m1, 0);
        Assert.Same(win, ctl.graph.currentNode);
        Assert.Equal(new[] { true }, results);
        Hit(m0, 0);   // the other mode finishing later changes nothing
        Assert.Same(win, ctl.graph.currentNode);
        Assert.True(ctl.isRunning);
    }

    [Fact]
    public void PlayAudio_PlaysNow_OrAfterItsDelay()
    {
        var ctl = Stage("Stage");
        // The second PlayAudio starts right after the first and then waits out its 0.5 s delay.
        Line(ctl, new PlayAudio { audioKey = "win" }, new PlayAudio { audioKey = "fail", delay = 0.5f });
        ctl.StartDialogue();
        Assert.Equal(new[] { "win" }, Played());

        // At 0.4 s the delayed sound has not played; by 0.6 s it has, and the tree has finished.
        EngineHost.Run(0.4f);
        Assert.Equal(new[] { "win" }, Played());
        EngineHost.Run(0.2f);
        Assert.Equal(new[] { "win", "fail" }, Played());
        Assert.False(ctl.isRunning);
    }

    [Fact]
    public void StopAudio_StopsThatSound()
    {
        Common.PlaySoundEffect("Common:water"); // a looping sound
        Assert.Contains("water", WJSound2D.Playing.Select(s => s.Name));
        var ctl = Stage("Stage");
        Line(ctl, new StopAudio { audioKey = "water" });
        bool? ok = null;
        // The task stops the sound and succeeds, which the StartDialogue callback receives as
        // true.
        ctl.StartDialogue(s => ok = s);
        Assert.DoesNotContain("water", WJSound2D.Playing.Select(s => s.Name));
        Assert.True(ok);
    }

    [Fact]
    public void Rigidbody2DSimulated_SetsTheBody_WithoutOneGoesOn()
    {
        var ctl = Stage("Body");
        var body = ctl.gameObject.AddComponent<Rigidbody2D>();
        // The task acts on the Rigidbody2D of the controller's own GameObject.
        Line(ctl, new Rigidbody2DSimulated { isSimulated = false });
        bool? ok = null;
        ctl.StartDialogue(s => ok = s);
        Assert.False(body.simulated);
        Assert.True(ok);

        var bare = Stage("No body");
        // With no Rigidbody2D on that object the task still succeeds.
        Line(bare, new Rigidbody2DSimulated());
        ok = null;
        bare.StartDialogue(s => ok = s);
        Assert.True(ok);
    }

    [Fact]
    public void CameraFOV_TweensOrthographicSize_ZeroTimeSetsFieldOfViewAtOnce()
    {
        var ortho = new GameObject("Ortho").AddComponent<Camera>();
        ortho.orthographic = true;
        ortho.orthographicSize = 5;
        var persp = new GameObject("Persp").AddComponent<Camera>();
        persp.fieldOfView = 60;
        var ctl = Stage("Stage");
        // The orthographic tween lasts 1 s. The zero-time perspective step runs only after it.
        Line(ctl, new CameraFOV { target = ortho, FOV = 9, time = 1 }, new CameraFOV { target = persp, FOV = 40, time = 0 });
        ctl.StartDialogue();

        EngineHost.Run(0.25f);
        // The asserted 6 equals 5 + 4 × 0.25, a quarter of the way from 5 to 9.
        Assert.Equal(6f, ortho.orthographicSize, 2);
        Assert.Equal(60f, persp.fieldOfView);
        // By 1.05 s the tween has ended at 9, and the zero-time step has set the field of view
        // directly.
        EngineHost.Run(0.8f);
        Assert.Equal(9f, ortho.orthographicSize);
        Assert.Equal(40f, persp.fieldOfView);
        Assert.False(ctl.isRunning);
    }

    [Fact]
    public void GameObjectDefaultState_SetsWorldPositionAndRotation()
    {
        var parent = new GameObject("Parent");
        parent.transform.position = new Vector3(10, 0, 0);
        var target = new GameObject("Target");
        // With worldPositionStays false the local position is kept, so the target starts at world
        // (10, 0, 0).
        target.transform.SetParent(parent.transform, false);
        var ctl = Stage("Stage");
        Line(ctl, new GameObjectDefaultState { Target = target, position = new Vector3(1, 2, 3), rotation = new Vector3(0, 0, 90) });
        ctl.StartDialogue();

        // The world position is set, so the local x is 1 − 10 = −9.
        Assert.Equal(new Vector3(1, 2, 3), target.transform.position);
        Assert.Equal(new Vector3(-9, 2, 3), target.transform.localPosition);
        Assert.Equal(90f, target.transform.eulerAngles.z, 3);
        Assert.False(ctl.isRunning);
    }

    [Fact]
    public void SpinAnimationSequence_PlaysClipsForTheirDuration_SkipsEmpty_Flips()
    {
        var data = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        // The clip durations come from the skeleton data: "a" lasts 0.5 s and "b" lasts 1 s.
        data.animations = new[] { new SkeletonDataAsset.AnimationInfo { name = "a", duration = 0.5f }, new SkeletonDataAsset.AnimationInfo { name = "b", duration = 1f } };
        AnimationReferenceAsset Clip(string name)
        {
            var r = ScriptableObject.CreateInstance<AnimationReferenceAsset>();
            r.skeletonDataAsset = data;
            r.animationName = name;
            return r;
        }
        var spine = new GameObject("Spine").AddComponent<SkeletonAnimation>();
        spine.skeletonDataAsset = data;
        spine.Initialize(true);
        var ctl = Stage("Stage");
        // The sequence starts one second into the tree.
        Line(ctl, new PlayAudio { audioKey = "win", delay = 1 }, new SpinAnimationSequence
        {
            TargetSpine = spine,
            animationAsset = new[]
            {
                new SpinAnimationSequence.AnimationAsset(),
                new SpinAnimationSequence.AnimationAsset { Asset = Clip("a"), flipX = true },
                new SpinAnimationSequence.AnimationAsset { Asset = Clip("b") },
            },
        });
        // The first AnimationAsset has no clip and is skipped.
        ctl.StartDialogue();
        // The name of the clip on track 0, or null when nothing plays there.
        string Current() => spine.AnimationState.GetCurrent(0)?.Animation.Name;

        // 1.3 s is 0.3 s into the sequence. "a" plays with flipX, so ScaleX is −1.
        EngineHost.Run(1.3f);
        Assert.Equal("a", Current());
        Assert.Equal(-1f, spine.skeleton.ScaleX);
        EngineHost.Run(0.5f); // 0.8 s into the sequence: "a" (0.5 s) is over
        // "b" has no flip, so ScaleX is back to 1.
        Assert.Equal("b", Current());
        Assert.Equal(1f, spine.skeleton.ScaleX);

        // Stopped while "b" plays, the next run starts over from "a".
        ctl.StopDialogue();
        // The restart runs the 1 s delay again and then begins from "a".
        ctl.StartDialogue();
        EngineHost.Run(1.3f);
        Assert.Equal("a", Current());
        EngineHost.Run(0.5f);
        Assert.Equal("b", Current());
        Assert.True(ctl.isRunning);
        // 2.7 s after the restart is 1.7 s into the sequence, past 0.5 + 1 s, so the tree has
        // finished.
        EngineHost.Run(0.9f); // "b" (1 s) is over
        Assert.False(ctl.isRunning);
    }

    [Fact]
    public void SpinMotion_TweensOnItsCurve_Additive_TriggersInTurn_PingPongsBack()
    {
        var ctl = Stage("Mover");
        var mover = ctl.transform;
        mover.localPosition = new Vector3(1, 0, 0);
        var animator = new GameObject("Animator").AddComponent<Animator>();
        // Additive adds targetPosition to the start (1, 0, 0), ending at (1, 2, 0). The second
        // trigger's delay counts from the first, 0.3 s in all.
        Line(ctl, new SpinMotion
        {
            mode = SpinMotion.TweenMode.Additive,
            playMode = SpinMotion.PlayMode.PingPong,
            targetPosition = new Vector3(0, 2, 0),
            actionTriggers =
            {
                new SpinMotion.ActionTrigger { target = animator, key = "first", delay = 0.2f },
                new SpinMotion.ActionTrigger { target = animator, key = "second", delay = 0.1f },
            },
        });
        ctl.StartDialogue();

        EngineHost.Run(0.25f); // half of 0.5 s, on the ease-in-out curve half way
        Assert.Equal(1f, mover.localPosition.y, 2);
        // The first trigger fired at 0.2 s.
        Assert.True(animator.GetBool("first"));
        Assert.False(animator.GetBool("second")); // due 0.1 s after the first
        EngineHost.Run(0.3f);
        // At 0.55 s the 0.5 s tween is done and both triggers have fired.
        Assert.Equal(new Vector3(1, 2, 0), mover.localPosition);
        Assert.True(animator.GetBool("second"));
        Assert.False(ctl.isRunning);

        ctl.StartDialogue(); // the next run goes back to where the last one started
        EngineHost.Run(0.55f);
        // PingPong reverses the direction on the next run, so the tween returns from (1, 2, 0) to
        // (1, 0, 0).
        Assert.Equal(new Vector3(1, 0, 0), mover.localPosition);
    }
}
