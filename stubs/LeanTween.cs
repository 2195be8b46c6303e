// Stand-in for LeanTween, the tween library the scripts call (not served by NuGet): a small working
// replacement with only the members SkateMover calls. It moves an object along a cubic Bézier path.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutQuad }

/// <summary>A path of cubic Bézier segments, four points each: start, two controls, end.</summary>
public class LTBezierPath
{
    readonly Vector3[] pts;
    /// <summary>Each segment's share of the path's length.</summary>
    public float[] lengthRatio;

    public LTBezierPath(Vector3[] pts)
    {
        this.pts = (Vector3[])pts.Clone();
        float[] lengths = new float[pts.Length / 4];
        float total = 0;
        for (int i = 0; i < lengths.Length; i++)
        {
            for (int step = 1; step <= 20; step++)
                lengths[i] += Vector3.Distance(Segment(i, (step - 1) / 20f), Segment(i, step / 20f));
            total += lengths[i];
        }
        lengthRatio = Array.ConvertAll(lengths, l => total > 0 ? l / total : 1f / lengths.Length);
    }

    Vector3 Segment(int i, float t)
    {
        float u = 1 - t;
        return pts[i * 4] * (u * u * u) + pts[i * 4 + 1] * (3 * u * u * t) + pts[i * 4 + 2] * (3 * u * t * t) + pts[i * 4 + 3] * (t * t * t);
    }

    /// <summary>The point at this share of the path's length (0 start, 1 end).</summary>
    public Vector3 point(float ratio)
    {
        int i = 0;
        while (i < lengthRatio.Length - 1 && ratio > lengthRatio[i])
            ratio -= lengthRatio[i++];
        return Segment(i, Mathf.Clamp01(ratio / lengthRatio[i]));
    }

    /// <summary>Draws the path in the editor's scene view; there is no editor here.</summary>
    public void gizmoDraw() { }
}

public class LTDescr
{
    internal GameObject target;
    internal LTBezierPath path;
    internal float time, passed, to = 1;
    internal bool orientToPath;
    LeanTweenType ease = LeanTweenType.linear;
    Action<float> onUpdate;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOrientToPath(bool doesOrient) { orientToPath = doesOrient; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    /// <summary>The path's end as a share of it (x).</summary>
    public LTDescr setTo(Vector3 to) { this.to = to.x; return this; }

    /// <summary>A new duration that keeps the progress made.</summary>
    public LTDescr setTime(float time)
    {
        passed = this.time > 0 ? passed / this.time * time : 0;
        this.time = time;
        return this;
    }

    /// <summary>Advances one frame; true once at the end.</summary>
    internal bool Tick(float delta)
    {
        passed += delta;
        float progress = time > 0 ? Mathf.Clamp01(passed / time) : 1;
        float eased = ease == LeanTweenType.easeInOutQuad
            ? (progress < 0.5f ? 2 * progress * progress : 1 - 2 * (1 - progress) * (1 - progress))
            : progress;
        float ratio = eased * to;
        Vector3 before = target.transform.position;
        target.transform.position = path.point(ratio);
        Vector3 direction = target.transform.position - before;
        if (orientToPath && direction.magnitude > 1e-5f)
            target.transform.rotation = Quaternion.LookRotation(direction);
        onUpdate?.Invoke(ratio);
        return progress >= 1;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static GameObject ticker;

    /// <summary>The hidden object whose Update ticks the tweens every frame.</summary>
    class Ticker : MonoBehaviour
    {
        void Update()
        {
            foreach (LTDescr tween in tweens.ToArray())
            {
                if (tween.target == null) tweens.Remove(tween);
                else if (tweens.Contains(tween) && tween.Tick(Time.deltaTime) && tweens.Remove(tween)) tween.onComplete?.Invoke();
            }
        }
    }

    public static LTDescr move(GameObject gameObject, Vector3[] to, float time)
    {
        if (ticker == null)
        {
            tweens.Clear();
            ticker = new GameObject("~LeanTween");
            ticker.AddComponent<Ticker>();
            UnityEngine.Object.DontDestroyOnLoad(ticker);
        }
        LTDescr tween = new LTDescr { target = gameObject, path = new LTBezierPath(to), time = time };
        tweens.Add(tween);
        return tween;
    }

    /// <summary>Stops the object's tweens without completing them.</summary>
    public static void cancel(GameObject gameObject) => tweens.RemoveAll(t => t.target == gameObject);

    /// <summary>Resumes paused tweens; nothing here pauses them.</summary>
    public static void resumeAll() { }
}
