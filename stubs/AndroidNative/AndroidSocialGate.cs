// Stand-in for AndroidSocialGate of the Android Native plug-in (the Android share sheet, not rebuilt):
// a plain stand-in that prints what it was asked to share and records it.
using System.Collections.Generic;

public class AndroidSocialGate
{
    // Every StartShareIntent call, in order (for the tests and the start).
    public static readonly List<(string caption, string message, string subject)> ShareRequests =
        new List<(string caption, string message, string subject)>();

    public static void StartShareIntent(string caption, string message, string subject)
    {
        ShareRequests.Add((caption, message, subject));
        StandInEvents.Print("Share", "caption \"" + caption + "\", message \"" + message + "\", subject \"" + subject + "\"");
    }
}
