// Stand-in for NGUI's EventDelegate (Tasharen NGUI 3.x, outside code, not served by any registry):
// a callback kept in a list such as UITweener.onFinished; one-shot ones leave the list once run.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot;
    readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    // Adds the callback unless the list already holds it; returns the list's entry.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        foreach (EventDelegate ed in list)
            if (ed.callback == callback) return ed;
        EventDelegate added = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(added);
        return added;
    }

    // Runs every callback of the list in order, removing the one-shot ones.
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate ed in list.ToArray())
        {
            if (ed.oneShot) list.Remove(ed);
            if (ed.callback != null) ed.callback();
        }
    }
}
