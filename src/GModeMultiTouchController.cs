/*
 * Runs a multi-touch step. Units stay disabled until Begin enables them and turns on multi-touch
 * input. Update ends the step once every unit reports IsFinish, and End turns multi-touch off
 * again.
 */
using System;
using UnityEngine;

public class GModeMultiTouchController : GModeBase
{
    public GModeMultiTouchUnit[] units;

    bool b_IsFinish = false;

    protected override void Awake()
    {
        base.Awake();
        enabled = false;

        foreach (var item in units)
        {
            item.enabled = false;
        }
    }

    public override void Begin(Action<string> onFinish)
    {
        base.Begin(onFinish);
        foreach (var item in units)
        {
            item.enabled = true;
        }
        Input.multiTouchEnabled = true;
    }

    public override void End(string key = "")
    {
        base.End(key);
        Input.multiTouchEnabled = false;
    }

    private void Update()
    {
        b_IsFinish = true;
        foreach (var item in units)
        {
            // One unfinished unit is enough to keep the step running; an empty units array counts
            // as finished.
            if (item.IsFinish == false)
            {
                b_IsFinish = false;
                break;
            }
        }

        if (b_IsFinish)
        {
            End();
        }
    }
}
