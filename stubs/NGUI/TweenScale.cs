// Stand-in for NGUI's TweenScale (Tasharen NGUI 3.x, outside code, not served by any registry):
// tweens the local scale of its object.
using UnityEngine;

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float t) { transform.localScale = from + (to - from) * t; }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = Begin<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        return tween;
    }
}
