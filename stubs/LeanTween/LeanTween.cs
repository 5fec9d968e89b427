// Stand-in for the LeanTween tweening library: a plain working replacement written from the
// game's callers. Tweens of alpha, colour, scale, position and rotation, delayed calls, easing,
// delays, loops (clamp and ping-pong), completion callbacks, cancel and isTweening, plus the
// game's own LeanTween.hide. A hidden driver object advances the tweens every frame by the scaled
// Time.deltaTime, so Time.timeScale = 0 pauses them.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// Only some of LeanTween's types are defined here; LeanTween itself also has curves such as
/// easeInQuad and easeOutCubic. In this stub, linear and the loop types get no curve from Ease and
/// run linear.
/// </summary>
public enum LeanTweenType
{
    linear,
    easeInOutQuad,
    easeInQuart, easeOutQuart,
    easeInSine, easeOutSine, easeInOutSine,
    easeOutExpo, easeInOutExpo,
    easeInBack, easeOutBack,
    easeOutElastic, easeInOutElastic,
    easeOutBounce,
    once, clamp, pingPong
}

/// <summary>One tween or delayed call; the set methods configure it and return it for chaining.</summary>
public class LTDescr
{
    // Frame times summed in floats fall a little short; a pass this close to its end is over.
    private const float Slack = 1e-5f;

    internal GameObject target;
    internal bool hasTarget;
    internal float time;
    internal float delay;
    internal float elapsed;
    internal bool started;
    internal bool removed;
    internal bool reverse;
    internal int passes;
    internal int loopCount;
    internal LeanTweenType loopType = LeanTweenType.once;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Vector3 point;
    internal bool hasPoint;
    internal Action begin;
    internal Action<float> apply;
    internal Action onPass;
    internal Action onComplete;
    internal Action<object> onCompleteParam;
    internal object onCompleteArg;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }

    public LTDescr setDelay(float seconds) { delay = seconds; return this; }

    /// <summary>Number of passes; -1 repeats forever. Without a loop type the passes restart from the start.</summary>
    public LTDescr setRepeat(int count)
    {
        loopCount = count;
        if (loopType == LeanTweenType.once) loopType = LeanTweenType.clamp;
        return this;
    }

    public LTDescr setLoopCount(int count) { return setRepeat(count); }

    public LTDescr setLoopPingPong() { return setLoopType(LeanTweenType.pingPong); }

    public LTDescr setLoopClamp() { return setLoopType(LeanTweenType.clamp); }

    public LTDescr setLoopType(LeanTweenType type)
    {
        loopType = type;
        if (type == LeanTweenType.once) loopCount = 0;
        else if (loopCount == 0) loopCount = -1;
        return this;
    }

    public LTDescr setOnComplete(Action action)
    {
        onComplete = action;
        onCompleteParam = null;
        return this;
    }

    public LTDescr setOnComplete(Action<object> action, object param)
    {
        onCompleteParam = action;
        onCompleteArg = param;
        onComplete = null;
        return this;
    }

    /// <summary>The pivot of rotateAroundLocal, as an offset in the object's own space.</summary>
    public LTDescr setPoint(Vector3 offset)
    {
        point = offset;
        hasPoint = true;
        return this;
    }

    /// <summary>Advances by dt; true when the tween has run all its passes.</summary>
    internal bool Step(float dt)
    {
        if (!started)
        {
            delay -= dt;
            if (delay > Slack) return false;
            dt = Math.Max(0f, -delay);
            delay = 0f;
            started = true;
            if (begin != null) begin();
        }
        elapsed += dt;
        while (!removed)
        {
            if (time > 0f && elapsed < time - Slack)
            {
                Apply(elapsed / time);
                return false;
            }
            elapsed = time > 0f ? Math.Max(0f, elapsed - time) : 0f;
            Apply(1f);
            passes++;
            bool last = loopCount >= 0 && passes >= Math.Max(loopCount, 1);
            if (onPass != null && !last) onPass();
            if (last) return true;
            if (loopType == LeanTweenType.pingPong) reverse = !reverse;
            if (time <= 0f) return false;
        }
        return false;
    }

    private void Apply(float fraction)
    {
        float p = reverse ? 1f - fraction : fraction;
        if (apply != null) apply(p <= 0f ? 0f : p >= 1f ? 1f : LeanTween.Ease(ease, p));
    }

    internal void Complete()
    {
        if (onPass != null) onPass();
        if (onComplete != null) onComplete();
        if (onCompleteParam != null) onCompleteParam(onCompleteArg);
    }
}

public static class LeanTween
{
    /// <summary>How long LeanTween.hide fades an object out.</summary>
    public const float HideTime = 1f;

    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static LeanTweenDriver driver;

    // ---- alpha and colour ----

    public static LTDescr alpha(GameObject go, float to, float time)
    {
        var sprites = new List<SpriteRenderer>();
        var from = new List<float>();
        Material material = null;
        float materialFrom = 0f;
        return Add(go, time, () =>
        {
            foreach (var sr in go.GetComponentsInChildren<SpriteRenderer>(true))
            {
                sprites.Add(sr);
                from.Add(sr.color.a);
            }
            var r = go.GetComponent<Renderer>();
            if (r != null && !(r is SpriteRenderer))
            {
                material = r.material;
                materialFrom = material.color.a;
            }
        }, e =>
        {
            for (int i = 0; i < sprites.Count; i++)
            {
                if (sprites[i] == null) continue;
                var c = sprites[i].color;
                c.a = Lerp(from[i], to, e);
                sprites[i].color = c;
            }
            if (material != null)
            {
                var c = material.color;
                c.a = Lerp(materialFrom, to, e);
                material.color = c;
            }
        });
    }

    public static LTDescr color(GameObject go, Color to, float time)
    {
        var sprites = new List<SpriteRenderer>();
        var from = new List<Color>();
        Material material = null;
        Color materialFrom = Color.white;
        return Add(go, time, () =>
        {
            foreach (var sr in go.GetComponentsInChildren<SpriteRenderer>(true))
            {
                sprites.Add(sr);
                from.Add(sr.color);
            }
            var r = go.GetComponent<Renderer>();
            if (r != null && !(r is SpriteRenderer))
            {
                material = r.material;
                materialFrom = material.color;
            }
        }, e =>
        {
            for (int i = 0; i < sprites.Count; i++)
                if (sprites[i] != null) sprites[i].color = Lerp(from[i], to, e);
            if (material != null) material.color = Lerp(materialFrom, to, e);
        });
    }

    /// <summary>Fades the object out; it stays active.</summary>
    public static LTDescr hide(GameObject go)
    {
        return alpha(go, 0f, HideTime);
    }

    // ---- scale ----

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(go, time, () => from = go.transform.localScale, e => go.transform.localScale = Lerp(from, to, e));
    }

    public static LTDescr scaleX(GameObject go, float to, float time)
    {
        float from = 0f;
        return Add(go, time, () => from = go.transform.localScale.x, e =>
        {
            var s = go.transform.localScale;
            s.x = Lerp(from, to, e);
            go.transform.localScale = s;
        });
    }

    // ---- position ----

    public static LTDescr move(GameObject go, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(go, time, () => from = go.transform.position, e => go.transform.position = Lerp(from, to, e));
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero;
        return Add(go, time, () => from = go.transform.localPosition, e => go.transform.localPosition = Lerp(from, to, e));
    }

    public static LTDescr moveX(GameObject go, float to, float time) { return MoveAxis(go, to, time, 0, false); }
    public static LTDescr moveY(GameObject go, float to, float time) { return MoveAxis(go, to, time, 1, false); }
    public static LTDescr moveLocalX(GameObject go, float to, float time) { return MoveAxis(go, to, time, 0, true); }
    public static LTDescr moveLocalY(GameObject go, float to, float time) { return MoveAxis(go, to, time, 1, true); }

    private static LTDescr MoveAxis(GameObject go, float to, float time, int axis, bool local)
    {
        float from = 0f;
        return Add(go, time, () =>
        {
            var p = local ? go.transform.localPosition : go.transform.position;
            from = axis == 0 ? p.x : p.y;
        }, e =>
        {
            var p = local ? go.transform.localPosition : go.transform.position;
            if (axis == 0) p.x = Lerp(from, to, e);
            else p.y = Lerp(from, to, e);
            if (local) go.transform.localPosition = p;
            else go.transform.position = p;
        });
    }

    // ---- rotation ----

    /// <summary>Turns the local Z angle to the given angle, the short way round.</summary>
    public static LTDescr rotateZ(GameObject go, float to, float time)
    {
        float from = 0f;
        return Add(go, time, () =>
        {
            float diff = (go.transform.localEulerAngles.z - to) % 360f;
            if (diff > 180f) diff -= 360f;
            else if (diff <= -180f) diff += 360f;
            from = to + diff;
        }, e =>
        {
            var a = go.transform.localEulerAngles;
            a.z = Lerp(from, to, e);
            go.transform.localEulerAngles = a;
        });
    }

    /// <summary>Turns the object by the given degrees about a world axis through its own position.</summary>
    public static LTDescr rotateAround(GameObject go, Vector3 axis, float degrees, float time)
    {
        Quaternion from = Quaternion.identity;
        return Add(go, time, () => from = go.transform.rotation,
            e => go.transform.rotation = Quaternion.AngleAxis(degrees * e, axis) * from);
    }

    /// <summary>Turns the object by the given degrees about a local axis, through setPoint's pivot if set.</summary>
    public static LTDescr rotateAroundLocal(GameObject go, Vector3 axis, float degrees, float time)
    {
        Quaternion from = Quaternion.identity;
        Vector3 fromPosition = Vector3.zero, offset = Vector3.zero, pivot = Vector3.zero;
        LTDescr d = null;
        d = Add(go, time, () =>
        {
            var t = go.transform;
            from = t.localRotation;
            fromPosition = t.localPosition;
            offset = Vector3.Scale(t.localScale, d.point);
            pivot = fromPosition + from * offset;
        }, e =>
        {
            var t = go.transform;
            var rotation = from * Quaternion.AngleAxis(degrees * e, axis);
            t.localRotation = rotation;
            if (d.hasPoint) t.localPosition = e == 0f ? fromPosition : pivot - rotation * offset;
        });
        return d;
    }

    // ---- delayed calls ----

    public static LTDescr delayedCall(float delayTime, Action callback) { return Delayed(null, delayTime, callback); }

    public static LTDescr delayedCall(GameObject owner, float delayTime, Action callback) { return Delayed(owner, delayTime, callback); }

    private static LTDescr Delayed(GameObject owner, float delayTime, Action callback)
    {
        var d = Add(owner, !ReferenceEquals(owner, null), delayTime, null, null);
        d.onPass = callback;
        return d;
    }

    // ---- control ----

    /// <summary>Stops the object's tweens and the delayed calls tied to it, without their callbacks.</summary>
    public static void cancel(GameObject go)
    {
        if (ReferenceEquals(go, null)) return;
        foreach (var d in Tweens.ToArray())
            if (ReferenceEquals(d.target, go)) Remove(d);
    }

    public static void cancelAll(bool callComplete)
    {
        var all = Tweens.ToArray();
        foreach (var d in all) Remove(d);
        if (!callComplete) return;
        foreach (var d in all)
            if (!d.hasTarget || d.target != null) d.Complete();
    }

    public static bool isTweening(GameObject go)
    {
        if (ReferenceEquals(go, null)) return false;
        foreach (var d in Tweens)
            if (ReferenceEquals(d.target, go)) return true;
        return false;
    }

    // ---- inner workings ----

    private static List<LTDescr> Tweens
    {
        get
        {
            if (driver == null && !ReferenceEquals(driver, null))
            {
                // The driver was destroyed (the host resets the world): its tweens went with it.
                driver = null;
                tweens.Clear();
            }
            return tweens;
        }
    }

    private static LTDescr Add(GameObject go, float time, Action begin, Action<float> apply)
    {
        return Add(go, true, time, begin, apply);
    }

    private static LTDescr Add(GameObject go, bool hasTarget, float time, Action begin, Action<float> apply)
    {
        var d = new LTDescr { target = go, hasTarget = hasTarget, time = time, begin = begin, apply = apply };
        if (hasTarget && go == null)
        {
            // A missing or destroyed object: the tween is returned for chaining but never runs.
            d.removed = true;
            return d;
        }
        var list = Tweens;
        if (driver == null || !driver.gameObject.activeInHierarchy)
        {
            var host = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(host);
            driver = host.AddComponent<LeanTweenDriver>();
        }
        // The list has no cap. LeanTween itself keeps a fixed pool of simultaneous tweens, 400 by
        // default, and logs an error when a new tween finds no free space.
        list.Add(d);
        return d;
    }

    private static void Remove(LTDescr d)
    {
        d.removed = true;
        tweens.Remove(d);
    }

    internal static void Update(LeanTweenDriver from, float dt)
    {
        if (from != driver) return;
        ExceptionDispatchInfo error = null;
        foreach (var d in tweens.ToArray())
        {
            if (d.removed) continue;
            if (d.hasTarget && d.target == null)
            {
                Remove(d);
                continue;
            }
            try
            {
                if (d.Step(dt) && !d.removed)
                {
                    Remove(d);
                    d.Complete();
                }
            }
            catch (Exception e)
            {
                // A tween whose step or callback failed is dropped; the error goes to the engine's log.
                if (error == null) error = ExceptionDispatchInfo.Capture(e);
                if (!d.removed) Remove(d);
            }
        }
        if (error != null) error.Throw();
    }

    private static float Lerp(float a, float b, float t)
    {
        if (t == 0f) return a;
        if (t == 1f) return b;
        return a + (b - a) * t;
    }

    private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
    }

    private static Color Lerp(Color a, Color b, float t)
    {
        return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
    }

    internal static float Ease(LeanTweenType type, float t)
    {
        const float back = 1.70158f;
        const float pi = (float)Math.PI;
        switch (type)
        {
            case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case LeanTweenType.easeInQuart: return t * t * t * t;
            case LeanTweenType.easeOutQuart: return 1f - Pow(1f - t, 4f);
            case LeanTweenType.easeInSine: return 1f - Mathf.Cos(t * pi / 2f);
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * pi / 2f);
            case LeanTweenType.easeInOutSine: return (1f - Mathf.Cos(t * pi)) / 2f;
            case LeanTweenType.easeOutExpo: return 1f - Pow(2f, -10f * t);
            case LeanTweenType.easeInOutExpo: return t < 0.5f ? Pow(2f, 20f * t - 10f) / 2f : 1f - Pow(2f, -20f * t + 10f) / 2f;
            case LeanTweenType.easeInBack: return t * t * ((back + 1f) * t - back);
            case LeanTweenType.easeOutBack: { float u = t - 1f; return 1f + u * u * ((back + 1f) * u + back); }
            case LeanTweenType.easeOutElastic: return Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * 2f * pi / 3f) + 1f;
            case LeanTweenType.easeInOutElastic:
                if (t < 0.5f) return -Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * 2f * pi / 4.5f) / 2f;
                return Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * 2f * pi / 4.5f) / 2f + 1f;
            case LeanTweenType.easeOutBounce: return Bounce(t);
            default: return t;
        }
    }

    private static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

    private static float Bounce(float t)
    {
        const float n = 7.5625f, d = 2.75f;
        if (t < 1f / d) return n * t * t;
        if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
        if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
        t -= 2.625f / d;
        return n * t * t + 0.984375f;
    }
}

/// <summary>The hidden behaviour on LeanTween's own object that advances the tweens each frame.</summary>
internal sealed class LeanTweenDriver : MonoBehaviour
{
    private void Update() { LeanTween.Update(this, Time.deltaTime); }
}
