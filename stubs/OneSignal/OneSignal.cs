// Stand-in for the OneSignal Unity SDK (push notifications, a service that is not rebuilt): a plain
// stand-in holding only the two nested types that the game's own interface OneSignalPlatform
// (DMEnumGameManager.cs) names. No game code calls OneSignal.
using System.Collections.Generic;

public class OneSignal
{
    public enum LOG_LEVEL
    {
    }

    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
}
