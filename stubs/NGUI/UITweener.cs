// Stand-in for NGUI's UITweener (Tasharen NGUI 3.x, outside code, not served by any registry):
// the base of the Tween* components. After its delay it runs a factor from 0 to 1 over duration
// (Once, Loop or PingPong, with its easing) on scaled or real time; a Once tween then disables
// itself and runs onFinished. Begin reuses the object's tweener and keeps its delay, method,
// ignoreTimeScale and onFinished, as NGUI does.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor;
    float direction = 1f;
    float waited;

    // Applies the tween's value at eased factor t (0 = from, 1 = to).
    protected abstract void Sample(float t);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>();
        if (tween == null) tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.style = Style.Once;
        tween.factor = 0f;
        tween.direction = 1f;
        tween.waited = 0f;
        tween.enabled = true;
        return tween;
    }

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (waited < delay)
        {
            waited += dt;
            if (waited < delay) return;
            dt = waited - delay;
        }
        factor += (duration > 0f ? dt / duration : 1f) * direction;
        if (style == Style.Loop && factor > 1f)
        {
            factor -= MathF.Floor(factor);
        }
        else if (style == Style.PingPong && (factor > 1f || factor < 0f))
        {
            float over = factor > 1f ? factor - 1f : -factor;
            over -= MathF.Floor(over);
            factor = direction > 0f ? 1f - over : over;
            direction = -direction;
        }
        bool finished = style == Style.Once && factor >= 1f;
        Sample(Ease(Math.Clamp(factor, 0f, 1f)));
        if (finished) Finish();
    }

    float Ease(float t)
    {
        switch (method)
        {
            case Method.EaseIn: return 1f - MathF.Cos(t * MathF.PI * 0.5f);
            case Method.EaseOut: return MathF.Sin(t * MathF.PI * 0.5f);
            case Method.EaseInOut: return 0.5f - 0.5f * MathF.Cos(t * MathF.PI);
            default: return t;
        }
    }

    // Callbacks run on a detached list, so the ones they add are kept for the next finish.
    void Finish()
    {
        enabled = false;
        List<EventDelegate> done = onFinished;
        onFinished = new List<EventDelegate>();
        EventDelegate.Execute(done);
        foreach (EventDelegate ed in done)
            if (!onFinished.Contains(ed)) onFinished.Add(ed);
    }
}
