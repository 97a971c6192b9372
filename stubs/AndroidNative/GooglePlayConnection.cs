// Stand-in for the Google Play sign-in of the Android Native plug-in (GooglePlayConnection,
// GooglePlayConnectionResult, GP_ConnectionResultCode): the service is not rebuilt, so this is a plain
// stand-in. connect() signs in at once and reports a successful result. GPConnectionState is declared by
// the game itself (DMEnumGameManager.cs) and is used as it is.
using System;

public enum GP_ConnectionResultCode
{
    SUCCESS = 0,
    CANCELED = 13
}

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code;

    public bool IsSuccess
    {
        get { return code == GP_ConnectionResultCode.SUCCESS; }
    }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    private GPConnectionState connectionState = GPConnectionState.STATE_DISCONNECTED;

    // The state of the living connection object; none yet (or destroyed) reads as disconnected.
    public static GPConnectionState state
    {
        get { return HasInstance ? instance.connectionState : GPConnectionState.STATE_DISCONNECTED; }
    }

    public void connect()
    {
        connectionState = GPConnectionState.STATE_CONNECTED;
        StandInEvents.Print("Google Play", "connect: signed in");
        StandInEvents.Raise(ActionConnectionResultReceived,
            new GooglePlayConnectionResult { code = GP_ConnectionResultCode.SUCCESS });
    }
}
