/*
 * Builds small scenes in code, one per puzzle mode, and runs each as a stage would. A DialogueTree
 * holds a ModePlayNode that runs the mode and branches to one leaf per result key. The constructor
 * makes an inactive root with an orthographic main camera and an event system; tests add objects
 * under it with Obj, then Play activates the root, runs a frame, builds the tree and starts it.
 * Input is simulated by pairing EngineHost pointer and touch calls with hand-sent ExecuteEvents
 * pointer, hover and drag events, with a frame after each step. Branch then reports which leaf the
 * tree reached, while texture pixels, transforms, rigidbodies and analytics events show what the
 * mode did.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GestureRecognizer;
using NodeCanvas.Custom;
using NodeCanvas.DialogueTrees;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// JOBS.md 4: each mode runs as a stage does, a ModePlayNode on it whose result key picks the
/// branch; the player acts through EngineHost and the event system, the physics engine by messages.
/// </summary>
public class ModeTests : GameTest
{
    class Leaf : DTNode { }   // a branch's end: the tree rests there

    readonly GameObject root;   // the scene: built inactive, so each Awake sees its serialized fields
    DialogueTree tree;
    Leaf[] leaves;
    /// <summary>
    /// One event data object is shared by a whole stroke; over is the hovered object, and pressed
    /// and dragged are the handlers found at Down.
    /// </summary>
    PointerEventData ev;
    GameObject over, pressed, dragged;

    public ModeTests()
    {
        root = new GameObject("Level");
        root.SetActive(false);
        var cam = Obj<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.orthographic = true;   // size 5: one unit is 192 pixels of the 1080x1920 screen
        cam.transform.position = new Vector3(0, 0, -10);
        Obj<EventSystem>("EventSystem");
    }

    // ---- the scene helper ----
    T Obj<T>(string name, float x = 0, float y = 0, Component parent = null) where T : Component
    {
        var go = new GameObject(name);
        // Objects go under the given component's object or the scene root, at a local position in
        // world units.
        go.transform.SetParent(parent != null ? parent.transform : root.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // An existing component is reused, so Obj<Transform> returns the object's own Transform
        // rather than adding another.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // A white layer of 40x40 pixels, one unit square.
    SpriteRenderer Layer(string name)
    {
        var tex = new Texture2D(40, 40);
        // 1600 = 40 × 40: i % 40 gives the column and i / 40 the row, so every pixel is set.
        for (int i = 0; i < 1600; i++) tex.SetPixel(i % 40, i / 40, Color.white);
        var layer = Obj<SpriteRenderer>(name);
        // 40 pixels at 40 pixels per unit make the sprite one unit square, centred on its object.
        layer.sprite = Sprite.Create(tex, new Rect(0, 0, 40, 40), new Vector2(0.5f, 0.5f), 40);
        return layer;
    }

    // The scene goes live (Start runs in the first frame), then the stage's tree starts the mode:
    // one branch per result key, each ending in a leaf.
    void Play(GModeBase mode, params string[] keys)
    {
        // Activating the root runs Awake with the fields already set; the frame that follows runs
        // Start.
        root.SetActive(true);
        EngineHost.Frame();
        var ctl = new GameObject("Stage").AddComponent<DialogueTreeController>();
        tree = ctl.graph;
        var play = tree.AddNode<ModePlayNode>();
        play.targetMode = mode;
        // The JSON overwrite sets the node's branch choices from the keys; for example, keys "2#1"
        // and "" give {"branchChoices":["2#1",""]}.
        JsonUtility.FromJsonOverwrite("{\"branchChoices\":[" + string.Join(",", keys.Select(k => "\"" + k + "\"")) + "]}", play);
        // One leaf is connected per key, in order, so a leaf's index equals the index of its key.
        leaves = keys.Select(k => { var leaf = tree.AddNode<Leaf>(); tree.ConnectNodes(play, leaf); return leaf; }).ToArray();
        ctl.StartDialogue();
        EngineHost.Frame();
    }

    // The branch the result key took; -1 while the mode runs.
    int Branch => Array.IndexOf(leaves, tree.currentNode);

    static Vector2 S(float x, float y) => Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));

    // Unity's input module for one finger: the object under it from the 2D physics query, then the
    // hover, press and drag events through ExecuteEvents; a frame runs after each step.
    void Down(float x, float y)
    {
        // EngineHost gets the pointer too, so modes that poll Input see the same press as the
        // events sent here.
        EngineHost.PointerDown(S(x, y));
        ev = new PointerEventData(EventSystem.current) { pointerId = 0, position = S(x, y), pressPosition = S(x, y) };
        Hover(x, y);
        // The press and drag handlers are looked up from the hovered object once, and the whole
        // stroke keeps sending to them.
        pressed = ExecuteEvents.GetEventHandler<IPointerDownHandler>(over);
        dragged = ExecuteEvents.GetEventHandler<IDragHandler>(over);
        ExecuteEvents.Execute(pressed, ev, ExecuteEvents.pointerDownHandler);
        EngineHost.Frame();
    }

    void Move(float x, float y)
    {
        EngineHost.PointerMove(S(x, y));
        ev.position = S(x, y);
        Hover(x, y);
        // The first move sends begin-drag and sets dragging; every move then sends a drag event.
        if (!ev.dragging && dragged != null)
        {
            ExecuteEvents.Execute(dragged, ev, ExecuteEvents.beginDragHandler);
            ev.dragging = true;
        }
        ExecuteEvents.Execute(dragged, ev, ExecuteEvents.dragHandler);
        EngineHost.Frame();
    }

    void Up()
    {
        EngineHost.PointerUp();
        ExecuteEvents.Execute(pressed, ev, ExecuteEvents.pointerUpHandler);
        // End-drag is sent only if a drag began, matching what the input module does.
        if (ev.dragging) ExecuteEvents.Execute(dragged, ev, ExecuteEvents.endDragHandler);
        EngineHost.Frame();
    }

    void Hover(float x, float y)
    {
        // The hovered object is whatever 2D collider lies under the point; exit and enter are sent
        // only when it changes.
        var hit = Physics2D.OverlapPoint(new Vector2(x, y));
        var go = hit != null ? hit.gameObject : null;
        ev.pointerCurrentRaycast = new RaycastResult { gameObject = go };
        if (go == over) return;
        ExecuteEvents.Execute(over, ev, ExecuteEvents.pointerExitHandler);
        ExecuteEvents.Execute(over = go, ev, ExecuteEvents.pointerEnterHandler);
    }

    // Down at the first point, moves through the others, up.
    void Stroke(params float[] xy)
    {
        // Expects x, y pairs: the first pair presses, each later pair moves, and an odd count runs
        // past the end of the array.
        Down(xy[0], xy[1]);
        for (int i = 2; i < xy.Length; i += 2) Move(xy[i], xy[i + 1]);
        Up();
    }

    // ---- erase by dragging ----
    [Fact]
    public void EraseDrag_FastSwipeErasesAlongItsPathAndEnds()
    {
        var layer = Layer("Layer");
        layer.gameObject.AddComponent<BoxCollider2D>();
        var mode = layer.gameObject.AddComponent<GModeEraseDrag>();
        mode.eraseSprite = layer;
        // An erase radius of 8 and a finish rate of 0.35 decide when enough of the layer is gone.
        mode.eraseRadius = 8;
        mode.finishRate = 0.35f;
        Play(mode, "");

        // Sampled at every step of the curve: with three steps, the one nearest the start leaves no gap.
        mode.radius = 50;
        Stroke(-0.45f, 0, 0.45f, 0);
        // Pixel (10, 24), left of the centre, is erased, yet too little has gone for the mode to
        // end.
        Assert.Equal(0f, layer.sprite.texture.GetPixel(10, 24).a);
        Assert.Equal(-1, Branch);

        // One frame's swipe across the middle is sampled along its curve, not only at its ends.
        mode.radius = 12;
        Stroke(-0.45f, 0, 0.45f, 0);
        Assert.Equal(0, Branch);
        // The middle pixel (20, 20) is erased while (20, 2), 18 pixels below the stroke, stays
        // opaque, so erasing followed the horizontal path.
        Assert.Equal(0f, layer.sprite.texture.GetPixel(20, 20).a);
        Assert.Equal(1f, layer.sprite.texture.GetPixel(20, 2).a);
    }

    // ---- erase by rolling ----
    [Fact]
    public void EraseRoll_TurningBringsTheLayerOutAndEnds()
    {
        var picture = Layer("Picture");
        var roller = Obj<BoxCollider2D>("Roller").gameObject.AddComponent<GModeEraseRoll>();
        roller.eraseSprite = picture;
        roller.eraseRadius = 8;
        roller.finishRate = 0.5f;
        Play(roller, "");
        // At the start the top pixel (20, 36) of the picture is transparent; turning the roller is
        // what brings it out.
        Assert.Equal(0f, picture.sprite.texture.GetPixel(20, 36).a);

        Down(0.4f, 0);
        // The finger moves along a 0.4-unit circle in 10° steps, and the roller follows it to 90°.
        for (int a = 10; a <= 90; a += 10) Move(0.4f * Mathf.Cos(a * Mathf.Deg2Rad), 0.4f * Mathf.Sin(a * Mathf.Deg2Rad));
        Assert.Equal(90f, roller.transform.eulerAngles.z, 2);
        Assert.Equal(1f, picture.sprite.texture.GetPixel(20, 36).a);
        Assert.Equal(-1, Branch);
        // Going on to a full 360° uncovers enough of the picture, and release ends the mode.
        for (int a = 100; a <= 360; a += 10) Move(0.4f * Mathf.Cos(a * Mathf.Deg2Rad), 0.4f * Mathf.Sin(a * Mathf.Deg2Rad));
        Up();
        Assert.Equal(0, Branch);
    }

    // ---- link two groups with lines ----
    GModeLinkLineController LinkLine()
    {
        var mode = Obj<GModeLinkLineController>("LinkLine");
        GModeLinkLineUnit Unit(string group, float x, float y)
        {
            var unit = Obj<BoxCollider2D>(group, x, y, mode);
            unit.tag = group;
            return unit.gameObject.AddComponent<GModeLinkLineUnit>();
        }
        // Group A sits at x -2 and group B at x 2, both at y 1 and y -1; a unit's tag names its
        // group.
        mode.GroupUnitsA = new[] { Unit("A", -2, 1), Unit("A", -2, -1) };
        mode.GroupUnitsB = new[] { Unit("B", 2, 1), Unit("B", 2, -1) };
        Play(mode, "2#1", "");
        return mode;
    }

    [Fact]
    public void LinkLine_EveryALinkedGivesTheKeyOfItsPartners()
    {
        LinkLine();
        // Linking A1 to B2 alone leaves the mode running; adding A2 to B1 gives the key "2#1",
        // each A's partner index in turn, which matches branch 0.
        Stroke(-2, 1, 0, 0, 2, -1);
        Assert.Equal(-1, Branch);
        Stroke(-2, -1, 0, 0, 2, 1);
        Assert.Equal(0, Branch);
    }

    [Fact]
    public void LinkLine_SameGroupRefusedAndAWrongPairingTakesTheOtherBranch()
    {
        var mode = LinkLine();
        Stroke(-2, 1, -2, 0, -2, -1);   // A1 onto A2: same tag
        Stroke(-2, -1, 0, 0, 2, -1);    // A2 - B2
        Assert.Null(mode.GroupUnitsA[0].LinkTarget);
        Assert.Equal(-1, Branch);
        Stroke(2, 1, 0, 0, -2, 1);      // from group B: B1 - A1, so "1#2"
        // The key "1#2" is not the first choice, so the tree ends on the second leaf, the one
        // keyed "".
        Assert.Equal(1, Branch);
    }

    // ---- trace a grid path ----
    GModeLinkPointUnit[] Grid(Sprite on, params (int x, int y)[] coords)
    {
        var mode = Obj<GModeLinkPointController>("Grid");
        var units = coords.Select(c =>
        {
            // Coordinate (x, y) maps to world (2x − 2, 1 − 2y): (0,0) is at (-2, 1), (1,0) at (0,
            // 1), (0,1) at (-2, -1) and (1,1) at (0, -1).
            var box = Obj<BoxCollider2D>(c.x + "-" + c.y, c.x * 2 - 2, 1 - c.y * 2, mode);
            box.gameObject.AddComponent<SpriteRenderer>();
            var unit = box.gameObject.AddComponent<GModeLinkPointUnit>();
            unit.coord = new Vector2Int(c.x, c.y);
            unit.spriteLink = on;
            return unit;
        }).ToArray();
        units[0].isStart = true;
        Play(mode, "");
        return units;
    }

    [Fact]
    public void LinkPoint_PathThroughEveryPointEnds()
    {
        Grid(null, (0, 0), (1, 0), (0, 1), (1, 1));
        Stroke(-2, 1, -1, 1, 0, 1, 0, -1, -2, -1);   // (0,0) (1,0) (1,1) (0,1)
        Assert.Equal(0, Branch);
        // The path's line has four positions, one per linked point.
        Assert.Equal(4, GameObject.Find("Line - LinkLink").GetComponent<LineRenderer>().positionCount);
    }

    [Fact]
    public void LinkPoint_FarPointRefusedStepBackUndoesReleaseClears()
    {
        // A marker sprite, compared by reference, tells which points are linked.
        var on = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        var units = Grid(on, (0, 0), (1, 0), (2, 0));   // a row at x -2, 0, 2
        bool Linked(int i) => units[i].GetComponent<SpriteRenderer>().sprite == on;

        Down(-2, 1);
        Move(-1, 1);
        // Point (2,0) at x 2 is two steps from the last linked point, so it is not linked.
        Move(2, 1);          // two steps away
        Assert.False(Linked(2));
        Move(0, 1);
        Move(1, 1);
        Assert.True(Linked(1));
        Move(0, 1);          // back into the last point
        Assert.False(Linked(1));
        Move(-1, 1);
        Move(0, 1);
        Up();
        // Releasing before every point is linked clears the path except the start point, and the
        // mode keeps running.
        Assert.False(Linked(1));
        Assert.True(Linked(0));
        Assert.Equal(-1, Branch);
    }

    // ---- hold several buttons ----
    GModeMultiTouchUnit[] Buttons()
    {
        var mode = Obj<GModeMultiTouchController>("MultiTouch");
        mode.units = new[] { -2f, 2f }.Select(x =>
        {
            // Buttons sit at x ±2, y -4, and each lifts its door at the same x by 4 units.
            var unit = Obj<BoxCollider2D>("Button", x, -4, mode).gameObject.AddComponent<GModeMultiTouchUnit>();
            unit.gameObject.AddComponent<SpriteRenderer>();
            unit.targetObj = Obj<Transform>("Door", x, 0, mode);
            unit.positionAdd = new Vector3(0, 4, 0);
            return unit;
        }).ToArray();
        Play(mode, "");
        return mode.units;
    }

    // A finger on a button, as the input module hands it over.
    void Finger(int id, GModeMultiTouchUnit unit, bool down)
    {
        var p = S(unit.transform.position.x, unit.transform.position.y);
        // EngineHost tracks the touch for polled input, while the pointer event reaches the button
        // itself.
        if (down) EngineHost.SetTouch(id, p); else EngineHost.EndTouch(id);
        var data = new PointerEventData(EventSystem.current) { pointerId = id, position = p };
        if (down) ExecuteEvents.Execute(unit.gameObject, data, ExecuteEvents.pointerDownHandler);
        else ExecuteEvents.Execute(unit.gameObject, data, ExecuteEvents.pointerUpHandler);
    }

    [Fact]
    public void MultiTouch_HoldingBothButtonsRaisesBothDoorsAndEnds()
    {
        var units = Buttons();
        Finger(0, units[0], true);
        Finger(1, units[1], true);
        EngineHost.Run(0.2f);
        Assert.Equal(0, Branch);
        Assert.All(units, u => Assert.Equal(4f, u.targetObj.position.y, 2));
        // Both doors end at y 4 and the mode ends, with multi-touch input switched off afterwards.
        Assert.False(Input.multiTouchEnabled);
    }

    [Fact]
    public void MultiTouch_ButtonLetGoBeforeItLatchesDropsBack()
    {
        var units = Buttons();
        Finger(0, units[0], true);
        EngineHost.Run(2 / 60f);
        // Two frames at 60 fps have started raising the door; letting go before it latches brings
        // it back to 0 within 0.5 s.
        Assert.True(units[0].targetObj.position.y > 0);
        Finger(0, units[0], false);
        EngineHost.Run(0.5f);
        Assert.Equal(0f, units[0].targetObj.position.y, 3);
        Assert.Equal(-1, Branch);
    }

    // ---- collision ----
    GModeCollision Goal(out Collider2D ball, out Collider2D goal)
    {
        goal = Obj<BoxCollider2D>("Goal");
        ball = Obj<BoxCollider2D>("Ball", 0, 3);
        ball.gameObject.AddComponent<Rigidbody2D>();
        var mode = goal.gameObject.AddComponent<GModeCollision>();
        // Only the ball gives the key "hit"; if nothing hits within 10 s, the mode gives
        // "timeout".
        mode.collisionTargets = new[] { new GModeCollision.CollisionObject { target = ball.gameObject, key = "hit" } };
        mode.timeToEnd = 10;
        mode.timeEndKey = "timeout";
        Play(mode, "hit", "timeout");
        return mode;
    }

    [Fact]
    public void Collision_TargetHitGivesItsKey()
    {
        var mode = Goal(out var ball, out var goal);
        // SendMessage calls the mode's collision handler directly, as a physics contact would.
        mode.SendMessage("OnCollisionEnter2D", new Collision2D(ball, goal));
        Assert.Equal(0, Branch);
    }

    [Fact]
    public void Collision_OtherObjectIgnoredThenTimeoutKey()
    {
        var mode = Goal(out _, out var goal);
        var rock = new GameObject("Rock").AddComponent<BoxCollider2D>();
        mode.SendMessage("OnCollisionEnter2D", new Collision2D(rock, goal));
        // The rock is not a target: at 9.9 s the mode still runs, and just past 10 s it takes the
        // timeout branch.
        EngineHost.Run(9.9f);
        Assert.Equal(-1, Branch);
        EngineHost.Run(0.2f);
        Assert.Equal(1, Branch);
    }

    // ---- colliders in a box ----
    BoxCollider2D[] Crates(GModeColliderOverlap mode)
    {
        mode.isDetect3D = false;
        mode.rangeExtents = new Vector3(4, 4, 0);   // the box: -2..2 each way
        // At least two colliders must be inside the box, with isLessThan false, or after 5 s the
        // mode gives "fail".
        mode.minNum = 2;
        mode.isLessThan = false;
        mode.layerMask = Physics2D.AllLayers;
        mode.failDelayTime = 5;
        mode.failKey = "fail";
        // Both crates start outside the box, at x 5 and 6.
        var crates = new[] { Obj<BoxCollider2D>("Crate", 5, 0), Obj<BoxCollider2D>("Crate", 6, 0) };
        Array.ForEach(crates, c => c.size = new Vector2(0.5f, 0.5f));
        Play(mode, "", "fail");
        return crates;
    }

    [Fact]
    public void ColliderOverlap_EnoughCollidersInTheBoxEnds()
    {
        var crates = Crates(Obj<GModeColliderOverlap>("Box"));
        crates[0].transform.position = Vector3.zero;
        EngineHost.Frame();
        Assert.Equal(-1, Branch);
        crates[1].transform.position = new Vector3(1.7f, 0, 0);   // inside, near the edge
        EngineHost.Frame();
        Assert.Equal(0, Branch);
    }

    [Fact]
    public void ColliderOverlap_TooFewInTimeGivesTheFailKey()
    {
        var crates = Crates(Obj<GModeColliderOverlap>("Box"));
        crates[0].transform.position = Vector3.zero;
        // One crate inside is not enough: the mode runs at 4.9 s and fails just past 5 s.
        EngineHost.Run(4.9f);
        Assert.Equal(-1, Branch);
        EngineHost.Run(0.2f);
        Assert.Equal(1, Branch);
    }

    // ---- drawn gesture: the recognizer library hands its result to OnRecognize ----
    [Fact]
    public void DrawRecognizer_RecognizedGestureEnds()
    {
        var mode = Obj<GModeDrawRecognizer>("Draw");
        Play(mode, "");
        // A result with a pattern and a 0.9 score counts as recognized and ends the mode.
        mode.OnRecognize(new RecognitionResult(ScriptableObject.CreateInstance<GesturePattern>(), 0.9f));
        Assert.Equal(0, Branch);
    }

    [Fact]
    public void DrawRecognizer_ThreeMissesThenTheNextDrawingEndsAsCheat()
    {
        var mode = Obj<GModeDrawRecognizer>("Draw");
        Play(mode, "");
        // Three empty results keep the mode running; the fourth ends it anyway and logs a "cheat"
        // event.
        for (int i = 0; i < 3; i++) mode.OnRecognize(RecognitionResult.Empty);
        Assert.Equal(-1, Branch);
        mode.OnRecognize(RecognitionResult.Empty);
        Assert.Equal(0, Branch);
        Assert.Contains(MagicTavern.Events, e => e.Name == "cheat");
    }

    // ---- drag a mask over targets ----
    [Fact]
    public void MaskShow_MaskHeldOverTheTargetShowsItAndEnds()
    {
        var mask = Obj<BoxCollider2D>("Mask");
        var mode = mask.gameObject.AddComponent<GModeMaskShow>();
        mode.m_MaskCollider = mask;
        // The only target is at x 3, and the found object starts hidden until a reveal.
        mode.m_TargetPoints = new List<Transform> { Obj<Transform>("Target", 3, 0) };
        mode.m_CheckObj = Obj<Transform>("Found").gameObject;
        mode.m_CheckObj.SetActive(false);
        Play(mode, "");

        Down(0, 0);
        Move(0.05f, 0);   // the drag begins past the threshold
        Move(1.5f, 0);
        Move(3.05f, 0);
        // Holding the mask over the target for 0.9 s is not enough; after 1.1 s in all, the
        // release ends the mode.
        EngineHost.Run(0.9f);
        Assert.Equal(-1, Branch);
        EngineHost.Run(0.2f);
        Up();
        Assert.Equal(0, Branch);
        EngineHost.Run(0.5f);
        Assert.True(mode.m_CheckObj.activeSelf);
        // The mask has been moved onto the target at (3, 0) and the found object is shown.
        Assert.Equal(3f, mask.transform.position.x, 1);
        Assert.Equal(0f, mask.transform.position.y, 1);
    }

    [Fact]
    public void MaskShow_ATargetDueWhileARevealRunsWaitsForItsEnd()
    {
        var mask = Obj<BoxCollider2D>("Mask", -2, 0);
        var mode = mask.gameObject.AddComponent<GModeMaskShow>();
        mode.m_MaskCollider = mask;
        // A is at the origin and B 0.3 units to its right, so the mask at x 0.05 covers both.
        mode.m_TargetPoints = new List<Transform> { Obj<Transform>("A"), Obj<Transform>("B", 0.3f, 0) };
        mode.m_CheckObj = Obj<Transform>("Found").gameObject;
        mode.m_CheckObj.SetActive(false);
        Play(mode, "");

        Down(-2, 0);
        Move(-1.95f, 0);
        Move(-0.25f, 0);   // over A alone
        EngineHost.Run(0.6f);
        Move(0.05f, 0);    // over both
        EngineHost.Run(0.5f);
        Up();
        Assert.True(mode.m_CheckObj.activeSelf);   // A shows; B passes its second during that
        EngineHost.Run(1f);
        // A's reveal is still running 1 s after release; 0.9 s more and B's reveal starts, ending
        // the mode with the mask moving on toward B.
        Assert.Equal(-1, Branch);
        EngineHost.Run(0.9f);                       // A's show is over: B's begins
        Assert.Equal(0, Branch);
        Assert.True(mode.m_CheckObj.activeSelf);
        Assert.InRange(mask.transform.position.x, 0.2f, 0.3f);   // the mask went on to B
    }

    // ---- draw physics lines ----
    GModePhysicsLine Pencil()
    {
        var mode = Obj<GModePhysicsLine>("PhysicsLine");
        mode.m_Pencil = Obj<AudioSource>("Pencil").transform;
        mode.m_Pencil.gameObject.AddComponent<TrignometricRotation>();
        mode.m_LineMaterial = new Material(Shader.Find("Sprites/Default"));
        // A single line must reach a drawn length of 2.5 to count.
        mode.m_DrawLengthThreshold = 2.5f;
        Play(mode, "");
        return mode;
    }

    [Fact]
    public void PhysicsLine_LongEnoughLineFallsAsABodyAndEnds()
    {
        Pencil();
        Stroke(-2, 0, -1, 0, 0, 0, 1, 0, 2, 0);
        Assert.Equal(0, Branch);
        var line = GameObject.Find("Line");
        // The 4-unit stroke passes 2.5: the line becomes a dynamic body with three enabled child
        // colliders, and the mode ends.
        Assert.False(line.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(3, line.transform.childCount);
        Assert.True(line.GetComponentsInChildren<BoxCollider2D>().All(c => c.enabled));
    }

    [Fact]
    public void PhysicsLine_NoLineOverUi_LineStopsAtAnObstacle_ShortLinesDoNotCount()
    {
        Pencil();
        // A press over a UI object draws nothing.
        EventSystem.current.pointerOverGameObject = new GameObject("Button");
        Stroke(-2, 2, 2, 2);
        Assert.Null(GameObject.Find("Line"));
        EventSystem.current.pointerOverGameObject = null;
        Obj<BoxCollider2D>("Wall", 1, 0);
        Stroke(-2, 0, -1, 0, -0.2f, 0, 0.6f, 0, 2, 0);   // the second segment would cross the wall
        var line = GameObject.Find("Line");
        // Only the segment before the wall is kept, yet the line still gets a rigidbody.
        Assert.Equal(1, line.transform.childCount);
        Assert.NotNull(line.GetComponent<Rigidbody2D>());
        Stroke(-3, 2, -2, 2, -1, 2, 0, 2);   // 2 more: 0.8 + 2 would pass 2.5, but 0.8 counts for nothing
        Assert.Equal(-1, Branch);
    }

    // ---- slingshot ----
    Rigidbody2D Sling()
    {
        var mode = Obj<GModeSlingShot>("Sling");
        mode.shotObj = Obj<Rigidbody2D>("Stone").gameObject;
        Play(mode, "");
        return mode.shotObj.GetComponent<Rigidbody2D>();
    }

    [Fact]
    public void SlingShot_PullLaunchesTheOtherWayScaledByThePull()
    {
        var stone = Sling();
        // The stone stays kinematic until a shot fires.
        Assert.True(stone.isKinematic);
        Stroke(0, 0, -0.05f, 0, -1.55f, 0);   // the drag begins past the threshold
        Assert.Equal(0, Branch);
        Assert.False(stone.isKinematic);
        Assert.Equal(7.5f, stone.velocity.x, 2);   // shotSpeed 10 * 1.5 / dragMaxLength 2
        Assert.Equal(0f, stone.velocity.y, 2);
    }

    [Fact]
    public void SlingShot_ShortPullDoesNotFire()
    {
        var stone = Sling();
        // Pulling only to x -0.95, compared with -1.55 in the firing test, leaves the stone
        // kinematic and the mode running.
        Stroke(0, 0, -0.05f, 0, -0.95f, 0);
        Assert.True(stone.isKinematic);
        Assert.Equal(-1, Branch);
    }
}
