// Stand-in helper for the static events of the service stand-ins (Google Play, billing, Chartboost: services
// that are not rebuilt; plain stand-in): raises an event, skipping handlers whose component has been
// destroyed (e.g. by EngineHost.Reset), so a new scene is not answered by the objects of an old one;
// and prints a line to EngineHost.Out.
using System;

internal static class StandInEvents
{
    public static void Raise<TArg>(Action<TArg> handlers, TArg arg)
    {
        if (handlers == null)
        {
            return;
        }
        foreach (Action<TArg> handler in handlers.GetInvocationList())
        {
            UnityEngine.Object target = handler.Target as UnityEngine.Object;
            if (handler.Target is UnityEngine.Object && target == null)
            {
                continue;
            }
            handler(arg);
        }
    }

    public static void Print(string service, string text)
    {
        UnityEngine.EngineHost.Out.WriteLine("[" + service + "] " + text);
    }
}
