// Stand-in for Unity's UnityEngine.AnimationCurve, Keyframe, WrapMode and Gradient (engine not available here).
using System;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// Unity's WrapMode also has Loop = 2, PingPong = 4 and Clamp sharing Once's value 1; only these
/// three are defined here.
/// </summary>
public enum WrapMode { Once = 1, Default = 0, ClampForever = 8 }

[Serializable]
public struct Keyframe
{
    public float time, value, inTangent, outTangent;
    public Keyframe(float time, float value, float inTangent = 0, float outTangent = 0) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
}

// Evaluates as Unity does: cubic Hermite between neighbouring keys with their tangents, a step where a tangent
// is infinite, and the end values outside the keys.
[Serializable]
public class AnimationCurve
{
    [SerializeField] Keyframe[] m_Curve = new Keyframe[0];
    public AnimationCurve() { }
    public AnimationCurve(params Keyframe[] keys) { m_Curve = (keys ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }

    public float Evaluate(float time)
    {
        int n = m_Curve.Length;
        if (n == 0) return 0;
        // This curve has no preWrapMode or postWrapMode, so it always holds the end values, where
        // Unity's curve can be set to loop or ping-pong.
        if (time <= m_Curve[0].time) return m_Curve[0].value;
        if (time >= m_Curve[n - 1].time) return m_Curve[n - 1].value;
        int i = 0;
        while (time >= m_Curve[i + 1].time) i++;
        Keyframe a = m_Curve[i], b = m_Curve[i + 1];
        float dt = b.time - a.time;
        if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
        float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
        return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
    }

    public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
}

[Serializable]
public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color col, float time) { color = col; this.time = time; } }

[Serializable]
public struct GradientAlphaKey { public float alpha; public float time; public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; } }

[Serializable]
public class Gradient
{
    [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
    [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

    public GradientColorKey[] colorKeys { get => (GradientColorKey[])m_ColorKeys.Clone(); set => m_ColorKeys = (value ?? new GradientColorKey[0]).OrderBy(k => k.time).ToArray(); }
    public GradientAlphaKey[] alphaKeys { get => (GradientAlphaKey[])m_AlphaKeys.Clone(); set => m_AlphaKeys = (value ?? new GradientAlphaKey[0]).OrderBy(k => k.time).ToArray(); }
    public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }

    public Color Evaluate(float time)
    {
        Color c = Sample(m_ColorKeys.Select(k => (k.time, k.color)).ToArray(), time, Color.white, Color.Lerp);
        c.a = Sample(m_AlphaKeys.Select(k => (k.time, k.alpha)).ToArray(), time, 1f, Mathf.Lerp);
        return c;
    }
    T Sample<T>((float time, T value)[] keys, float time, T none, Func<T, T, float, T> lerp)
    {
        if (keys.Length == 0) return none;
        if (time <= keys[0].time) return keys[0].value;
        for (int i = 1; i < keys.Length; i++)
        {
            if (time > keys[i].time) continue;
            float span = keys[i].time - keys[i - 1].time;
            return lerp(keys[i - 1].value, keys[i].value, span > 0 ? (time - keys[i - 1].time) / span : 1f);
        }
        return keys[keys.Length - 1].value;
    }
}
