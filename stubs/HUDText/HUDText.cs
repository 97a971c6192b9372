// Stand-in for HUDText (Tasharen's NGUI add-on, outside code, not served by any registry):
// floating texts. Each added text stays for its stay time, then runs its offset and alpha curves
// (on real time) and is removed when the longer curve ends. Nothing is drawn; `entries` holds what
// is shown now, for the host.
using System;
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    public class Entry
    {
        public string text;
        public Color color;
        public float alpha = 1f;   // the alpha curve's value now
        internal float stay;
        internal float age;
    }

    public int fontSize = 20;
    public AnimationCurve offsetCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 40f));
    public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));

    readonly List<Entry> shown = new List<Entry>();
    public IReadOnlyList<Entry> entries => shown;

    public void Add(object obj, Color c, float stayDuration)
    {
        shown.Add(new Entry { text = obj != null ? obj.ToString() : "", color = c, stay = stayDuration });
    }

    void Update()
    {
        float end = Math.Max(EndTime(offsetCurve), EndTime(alphaCurve));
        for (int i = shown.Count - 1; i >= 0; i--)
        {
            Entry e = shown[i];
            e.age += Time.unscaledDeltaTime;
            float t = e.age - e.stay;
            if (t > end) shown.RemoveAt(i);
            else if (alphaCurve != null) e.alpha = alphaCurve.Evaluate(t);
        }
    }

    static float EndTime(AnimationCurve curve)
    {
        return curve != null && curve.keys.Length > 0 ? curve.keys[curve.keys.Length - 1].time : 0f;
    }
}
