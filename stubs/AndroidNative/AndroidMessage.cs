// Stand-in for AndroidMessage of the Android Native plug-in (a native Android dialog, not rebuilt): a
// plain stand-in that prints the dialog it was asked to show.
public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        StandInEvents.Print("Dialog", "\"" + title + "\": " + message);
        return new AndroidMessage();
    }
}
