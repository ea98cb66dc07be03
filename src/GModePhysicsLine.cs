/*
 * Lets the player draw strokes that become physics bodies, and counts the drawn length toward
 * finishing the step. A press that is not over UI starts a new Line object. While the pointer is
 * held, each new world point extends its LineRenderer and, from the second point on, adds a
 * disabled BoxCollider2D segment as a child and raycasts along the stroke for other colliders.
 * Hitting a collider that belongs to something else, or releasing, passes the line to FinishLine.
 * FinishLine adds a Rigidbody2D, adds the line's length to drawLengthNow, and calls End once the
 * threshold is reached. At most m_MaxLineCount finished lines are kept.
 */
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;
using UnityEngine;

public class GModePhysicsLine : GModeBase
{
    public float m_LineWidth = 0.05f;
    public Color m_LineColor;
    public Material m_LineMaterial;

    public bool m_IsLinePhysics = true;
    public bool m_IgnoreCharacterLayer;
    public float m_DrawLengthThreshold = 10f;
    public Transform m_Pencil;

    private GameObject currentLine;
    private List<GameObject> listLine = new List<GameObject>();
    private List<Vector2> listPoint = new List<Vector2>();
    private GameObject currentColliderObject;
    private Vector3 lastMosPos = new Vector3();
    private BoxCollider2D currentBoxCollider2D;
    private LineRenderer currentLineRenderer;
    //是否停止绘制
    private bool stopHolding;
    private bool allowDrawing;
    private int clickCont;
    private float drawLengthNow;

    public int m_MaxLineCount = 10;
    public override bool IsFinish
    {
        get
        {
            // Stays true after the threshold is reached, because drawLengthNow is reset only in
            // Begin.
            return drawLengthNow >= m_DrawLengthThreshold;
        }
    }

    protected override void Start()
    {
        base.Start();

        m_Pencil.gameObject.SetActive(false);
        m_LineMaterial.SetColor("_Color", m_LineColor);
        // When the stored sound-effect mute flag is 1, the pencil's AudioSource is disabled so
        // drawing makes no sound.
        if (PlayerPrefs.GetInt("isSound2DMuteSoundEffect", 0) == 1)
        {
            m_Pencil.GetComponent<AudioSource>().enabled = false;
        }
    }

    public override void Begin(Action<string> onFinish)
    {
        base.Begin(onFinish);
        drawLengthNow = 0;
    }

    public override void End(string key = "")
    {
        base.End(key);
        // Set after base.End, so Update and drawing keep running once the step is over.
        enabled = true;
    }

    private void Update()
    {
        if (!Input.GetMouseButton(0))
        {
            m_Pencil.gameObject.SetActive(false);
        }
        //判断当前鼠标落点是否在游戏里的按钮上
        if (Input.GetMouseButtonDown(0))
        {
            //如果当前有选中的按钮
            if (EventSystem.current.currentSelectedGameObject != null && m_IsLinePhysics)
            {
                // A selected UI object blocks drawing only when lines are physical; otherwise the
                // pointer-over-UI test below decides.
                allowDrawing = false;
            }
            else if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) == false)
            {
                allowDrawing = true;
                stopHolding = false;
                listPoint.Clear();
                // listPoint is cleared before the new line is made, so the line's points start
                // again at index 0.
                CreateLine(Input.mousePosition);
            }
        }
        else if (Input.GetMouseButton(0) && !stopHolding && allowDrawing == true)
        {
            // lastMosPos holds last frame's world pointer position, so this tests whether the
            // pointer moved; the pencil is shown there, and it wobbles and vibrates only while
            // moving.
            if (lastMosPos != Camera.main.ScreenToWorldPoint(Input.mousePosition))
            {
                m_Pencil.position = new Vector3(lastMosPos.x, lastMosPos.y, 0);
                m_Pencil.gameObject.SetActive(true);
                m_Pencil.GetComponent<TrignometricRotation>().enabled = true;
                TUtility.Vibrate(1);
            }
            else
            {
                m_Pencil.GetComponent<TrignometricRotation>().enabled = false;
            }
            Vector2 tempMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Points already in the stroke are skipped, so holding still adds no zero-length
            // segment, and neither does crossing back over a point drawn earlier.
            if (!listPoint.Contains(tempMousePos))
            {
                listPoint.Add(tempMousePos);

                // Raising positionCount by one and setting only the last slot keeps renderer
                // positions matched to listPoint; the Line object is at the origin while drawing,
                // so its local positions equal world points.
                currentLineRenderer.positionCount = listPoint.Count;
                currentLineRenderer.SetPosition(listPoint.Count - 1, listPoint[listPoint.Count - 1]);

                if (listPoint.Count >= 2)
                {
                    Vector2 curTempMousePos = listPoint[listPoint.Count - 2];
                    Vector2 LastTempMousePos = listPoint[listPoint.Count - 1];
                    // Each pair of consecutive points gets its own child collider, centred at
                    // their midpoint and turned along the segment; e.g. points (0,0) and (2,0)
                    // give centre (1,0) and size 2 by 0.1.
                    currentColliderObject = new GameObject("Collider");
                    //给出碰撞器的中间位置
                    currentColliderObject.transform.position = (LastTempMousePos + curTempMousePos) / 2;
                    //根据一 二个点位置判断碰撞器的朝向
                    currentColliderObject.transform.right = (LastTempMousePos - curTempMousePos).normalized;
                    //把碰撞器放在Line游戏物体下
                    currentColliderObject.transform.SetParent(currentLine.transform);
                    currentBoxCollider2D = currentColliderObject.AddComponent<BoxCollider2D>();
                    currentBoxCollider2D.size = new Vector3((LastTempMousePos - curTempMousePos).magnitude, 0.1f, 0.1f);
                    // Kept disabled while the stroke is drawn, so the raycasts below and the scene
                    // do not hit the unfinished line; it is enabled when the line is finished.
                    currentBoxCollider2D.enabled = false;
                    currentBoxCollider2D.gameObject.layer = LayerMask.NameToLayer(m_IgnoreCharacterLayer ? "IgnoreCharacter" : "Default");
                    Vector2 along = currentColliderObject.transform.TransformDirection(Vector2.right);
                    Vector2 across = currentColliderObject.transform.TransformDirection(Vector2.up);
                    // Three ray origins one segment length back from the midpoint, on the centre
                    // line and 0.05 to either side, so the rays cover the stroke's width.
                    Vector2 texPos1 = (Vector2)currentColliderObject.transform.position + -along * currentBoxCollider2D.size.x;
                    Vector2 texPos2 = (Vector2)currentColliderObject.transform.position + across * (currentBoxCollider2D.size.y / 2) + -along * currentBoxCollider2D.size.x;
                    Vector2 texPos3 = (Vector2)currentColliderObject.transform.position + -across * (currentBoxCollider2D.size.y / 2) + -along * currentBoxCollider2D.size.x;
                    // The rays run along the segment as far as the current pointer, about one and
                    // a half segment lengths, and only on layers the main camera draws; e.g. a
                    // 2-unit segment casts 3-unit rays.
                    Vector2 dir = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - texPos1;
                    float distance = dir.magnitude;
                    //射线检测有没有除画线以外的碰撞器，有的话就删除画线
                    //射线3个，有任意一个碰到别的碰撞物就不继续画
                    RaycastHit2D tex1 = Physics2D.Raycast(texPos1, along, distance, Camera.main.cullingMask);
                    RaycastHit2D tex2 = Physics2D.Raycast(texPos2, along, distance, Camera.main.cullingMask);
                    RaycastHit2D tex3 = Physics2D.Raycast(texPos3, along, distance, Camera.main.cullingMask);
                    if (tex1.collider != null || tex2.collider != null || tex3.collider != null)
                    {
                        GameObject gm;
                        // The obstacle is taken from the first ray that hit, checked in the order
                        // 1, 2, 3.
                        if (tex1.collider != null)
                        {
                            gm = tex1.collider.gameObject;
                        }
                        else if (tex2.collider != null)
                        {
                            gm = tex2.collider.gameObject;
                        }
                        else
                        {
                            gm = tex3.collider.gameObject;
                        }

                        // A hit whose parent is this line is one of its own segments and is
                        // ignored; any other hit ends the stroke here.
                        if (currentColliderObject.transform.parent != gm.transform.parent)
                        {
                            // The segment that reached the obstacle is removed, so the finished
                            // line stops short of it.
                            Destroy(currentBoxCollider2D.gameObject);
                            //注意这个点，最后一个线段的点位如果不跟着移除线的话，会出现很奇异的点
                            currentLineRenderer.positionCount = listPoint.Count - 1;
                            listPoint.Remove(listPoint[listPoint.Count - 1]);

                            listLine.Add(currentLine);
                            FinishLine();

                            // clickCont only ever moves from 0 to 1, marking that at least one
                            // stroke has ended.
                            if (clickCont == 0) clickCont += 1;
                            m_Pencil.gameObject.SetActive(false);

                            for (int i = 0; i < currentLine.transform.childCount; i++)
                            {
                                // Finished segments are thinned from 0.1 to 0.05 and enabled, and
                                // the body switches to continuous collision detection so thin fast
                                // lines are less likely to pass through things.
                                currentLine.transform.GetChild(i).GetComponent<BoxCollider2D>().size = new Vector2(currentLine.transform.GetChild(i).GetComponent<BoxCollider2D>().size.x, 0.05f);
                                currentLine.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
                                currentLine.transform.GetChild(i).GetComponent<BoxCollider2D>().enabled = true;
                            }
                            // Ignores the rest of this press; the next press clears it.
                            stopHolding = true;
                        }
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0) && stopHolding == false && allowDrawing == true)
        {
            // A stroke without segments, such as a tap, has nothing to simulate, so it is
            // destroyed and adds no length.
            if (currentLine.transform.childCount > 0)
            {
                for (int i = 0; i < currentLine.transform.childCount; i++)
                {
                    currentLine.transform.GetChild(i).GetComponent<BoxCollider2D>().enabled = true;
                }
                listLine.Add(currentLine);
                FinishLine();
            }
            else
            {
                Destroy(currentLine);
            }

            if (clickCont == 0) clickCont += 1;
            m_Pencil.gameObject.SetActive(false);
            // For a destroyed tap the line has no children, so this loop does nothing.
            for (int i = 0; i < currentLine.transform.childCount; i++)
            {
                currentLine.transform.GetChild(i).GetComponent<BoxCollider2D>().size = new Vector2(currentLine.transform.GetChild(i).GetComponent<BoxCollider2D>().size.x, 0.05f);
                currentLine.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            }
        }
        // Stored every frame, pressed or not, so the movement test above always compares with the
        // previous frame.
        lastMosPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    private void CreateLine(Vector2 mousePosition)
    {
        // Starts at the world origin with no points; it joins listLine only when finished, so
        // trimming and StopAllPhysics skip the stroke being drawn.
        currentLine = new GameObject("Line");
        currentLineRenderer = currentLine.AddComponent<LineRenderer>();
        currentLineRenderer.sharedMaterial = m_LineMaterial;
        currentLineRenderer.positionCount = 0;
        currentLineRenderer.startWidth = m_LineWidth;
        currentLineRenderer.endWidth = m_LineWidth;
        currentLineRenderer.startColor = m_LineColor;
        currentLineRenderer.endColor = m_LineColor;
        currentLineRenderer.useWorldSpace = false;
        currentLineRenderer.gameObject.layer = LayerMask.NameToLayer(m_IgnoreCharacterLayer ? "IgnoreCharacter" : "Default");
    }

    private void FinishLine()
    {
        if (currentLine == null) return;

        Rigidbody2D currentLineRigidbody = currentLine.AddComponent<Rigidbody2D>();

        // The auto-mass value from the segment colliders is multiplied by 500 and then kept as a
        // fixed mass.
        currentLineRigidbody.useAutoMass = true;
        float weight_multiplier = currentLineRigidbody.mass * 500;
        currentLineRigidbody.useAutoMass = false;
        currentLineRigidbody.mass = weight_multiplier;

        // With m_IsLinePhysics off, the line is kinematic and stays where it was drawn.
        currentLineRigidbody.isKinematic = !m_IsLinePhysics;

        float length = 0;
        // Length is the sum of distances between consecutive renderer points; e.g. (0,0), (3,0),
        // (3,4) give 3 + 4 = 7.
        for (int i = 1, count = currentLineRenderer.positionCount; i < count; i++)
        {
            length += Vector2.Distance(currentLineRenderer.GetPosition(i), currentLineRenderer.GetPosition(i - 1));
        }
        // A line of one unit or less adds nothing. With the default threshold of 10, e.g. lines of
        // 7 and 4 finish the step at 11.
        if (length > 1)
        {
            drawLengthNow += length;
        }

        // Runs after the caller's add, so dropping the oldest line keeps at most m_MaxLineCount;
        // the removed line's length stays counted.
        if (listLine.Count > m_MaxLineCount)
        {
            Destroy(listLine[0]);
            listLine.RemoveAt(0);
        }

        if (IsFinish)
        {
            // Because drawLengthNow is not reset here, End runs again on every later FinishLine
            // until Begin.
            End();
        }
    }

    public void StopAllPhysics()
    {
        // Freezes every kept line by making it kinematic and taking it out of the simulation.
        for (int i = 0; i < listLine.Count; i++)
        {
            Rigidbody2D rigibody = listLine[i].GetComponent<Rigidbody2D>();
            rigibody.bodyType = RigidbodyType2D.Kinematic;
            rigibody.simulated = false;
        }
    }
}
