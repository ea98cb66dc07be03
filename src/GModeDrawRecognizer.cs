/*
 * Ends a drawn-gesture step: a recognition callback with a matched gesture finishes it, while an
 * empty result only counts a miss. After three misses, the next callback finishes the step
 * whatever it carries and records a tracking event.
 */
using UnityEngine;

public class GModeDrawRecognizer : GModeBase
{
    private bool b_IsFinish = false;
    public override bool IsFinish => b_IsFinish;
    private int times;
    public override void Begin(System.Action<string> onFinish)
    {
        base.Begin(onFinish);
        times = 0;
    }

    public override void End(string key = "")
    {
        base.End(key);
        TUtility.Vibrate(2);
    }

    public void OnRecognize(GestureRecognizer.RecognitionResult result)
    {
        // times counts only empty results, so this branch is taken on the fourth call after three
        // misses in a row.
        if (times >= 3)
        {
            b_IsFinish = true;
            End();
            Debug.Log("Over Times");
            MagicTavernHelper.Track("cheat");
        }
        else if (result != GestureRecognizer.RecognitionResult.Empty)
        {
            b_IsFinish = true;
            End();
            Debug.Log("Result: " + result.gesture.name);
        }
        else
        {
            times++;
            Debug.Log("?");
        }
    }
}
