// Stand-in for iTween (Pixelplacement, outside code, not served by any registry): MoveTo and
// RotateTo with Hashtable arguments (x, y, z, position, rotation, time, delay, easetype, islocal,
// oncomplete, oncompletetarget, oncompleteparams). The tween is a component on the target that
// runs on scaled time (it stands still at timeScale 0), then sends oncomplete to oncompletetarget
// (default the target). A new tween of the same kind on an object replaces the running one.
// Rotations take the shorter way on each axis; both work in world space unless islocal is true.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad }

    bool rotate;
    Hashtable args;
    bool local;
    float time = 1f;
    float delay;
    EaseType ease = EaseType.linear;
    bool started;
    bool done;
    float elapsed;
    Vector3 from, to;

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, false); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, true); }

    static void Launch(GameObject target, Hashtable args, bool rotate)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.rotate != rotate) continue;
            running.done = true;
            running.enabled = false;
            Destroy(running);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.rotate = rotate;
        tween.args = args;
        tween.local = args.Contains("islocal") && (bool)args["islocal"];
        if (args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) tween.delay = Convert.ToSingle(args["delay"]);
        if (args.Contains("easetype")) tween.ease = (EaseType)args["easetype"];
    }

    Vector3 Current
    {
        get
        {
            Transform t = transform;
            if (rotate) return local ? t.localEulerAngles : t.eulerAngles;
            return local ? t.localPosition : t.position;
        }
        set
        {
            Transform t = transform;
            if (rotate) { if (local) t.localEulerAngles = value; else t.eulerAngles = value; }
            else if (local) t.localPosition = value;
            else t.position = value;
        }
    }

    // The start and end values are taken when the tween starts, after its delay, as iTween does.
    void Begin()
    {
        from = Current;
        to = from;
        object whole = args[rotate ? "rotation" : "position"];
        if (whole is Vector3 v) to = v;
        else if (whole is Transform t) to = rotate ? (local ? t.localEulerAngles : t.eulerAngles) : (local ? t.localPosition : t.position);
        if (args.Contains("x")) to.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) to.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) to.z = Convert.ToSingle(args["z"]);
        if (rotate) to = new Vector3(from.x + Shorter(from.x, to.x), from.y + Shorter(from.y, to.y), from.z + Shorter(from.z, to.z));
    }

    static float Shorter(float a, float b)
    {
        float d = (b - a) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    void Update()
    {
        if (done) return;
        float dt = Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return;
            dt = -delay;
            delay = 0f;
        }
        if (!started) { Begin(); started = true; }
        elapsed += dt;
        float p = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
        float e = ease == EaseType.easeInQuad ? p * p : ease == EaseType.easeOutQuad ? p * (2f - p) : p;
        Current = from + (to - from) * e;
        if (p < 1f) return;
        done = true;
        enabled = false;
        Destroy(this);
        string oncomplete = args["oncomplete"] as string;
        if (string.IsNullOrEmpty(oncomplete)) return;
        GameObject receiver = args["oncompletetarget"] as GameObject;
        if (receiver == null) receiver = gameObject;
        if (args.Contains("oncompleteparams")) receiver.SendMessage(oncomplete, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        else receiver.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
    }
}
