/*
 * Runs a matching puzzle between two groups of linkable units: it numbers each group from 1, gates
 * dragging through IsStart, builds each unit's line, and ends once every A unit is linked, with a
 * key listing their partners.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class GModeLinkLineController : GModeBase
{
    public static GModeLinkLineController Instance
    {
        get;
        private set;
    }

    public float LineWidth = 0.2f;
    public Color LineColor = Color.black;
    public Material LineMaterial;

    public GModeLinkLineUnit[] GroupUnitsA;
    public GModeLinkLineUnit[] GroupUnitsB;

    /// <summary>
    /// 是否已经开始游戏
    /// </summary>
    public bool IsStart { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        // Units reach this controller through the static Instance, so with several controllers the
        // last one to wake is the one units use.
        Instance = this;

        IsStart = false;
    }

    protected override void Start()
    {
        base.Start();

        for (int i = 0; i < GroupUnitsA.Length; i++)
        {
            // Indices start at 1 in each group, so the same numbers recur in A and B.
            GroupUnitsA[i].Init(i + 1, OnUnitLink);
        }
        for (int i = 0; i < GroupUnitsB.Length; i++)
        {
            GroupUnitsB[i].Init(i + 1, OnUnitLink);
        }
    }

    public override void Begin(Action<string> onFinish)
    {
        base.Begin(onFinish);
        IsStart = true;
    }

    private void OnUnitLink()
    {
        string key = "";
        for (int i = 0; i < GroupUnitsA.Length; i++)
        {
            if (GroupUnitsA[i].LinkTarget == null)
            {
                // Any A unit still unlinked stops the check, so End only happens once all A units
                // have a partner.
                return;
            }

            // Partners' KeyIndex values are joined by '#': A1 to B2, A2 to B1, A3 to B3 gives
            // "2#1#3".
            key += GroupUnitsA[i].LinkTarget.KeyIndex;
            if (i < GroupUnitsA.Length - 1)
            {
                key += "#";
            }
        }
        IsStart = false;
        End(key);
    }

    public LineRenderer CreatLine(string lineName)
    {
        var newLine = new GameObject("Line - " + lineName).AddComponent<LineRenderer>();
        newLine.sharedMaterial = LineMaterial;
        newLine.positionCount = 2;
        newLine.startWidth = LineWidth;
        newLine.endWidth = LineWidth;
        newLine.startColor = LineColor;
        newLine.endColor = LineColor;
        // Local space on a new parentless object at the origin, so positions given in world
        // coordinates land in place.
        newLine.useWorldSpace = false;

        return newLine;
    }

    #region 编辑器
    [ContextMenu("Test Start")]
    private void TestStart()
    {
        IsStart = true;
    }
    #endregion
}
