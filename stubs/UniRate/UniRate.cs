// Stand-in for UniRate (the rate-this-app prompt plug-in, outside code no registry serves): a plain
// stand-in. Instance lives on its own GameObject, made at first use (again if it was destroyed), and
// keeps the ids the game gives it; no prompt is shown.
using UnityEngine;

public class UniRate : MonoBehaviour
{
    private static UniRate _instance;

    public int appStoreID;
    public string applicationBundleID;

    public static UniRate Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("UniRate").AddComponent<UniRate>();
            }
            return _instance;
        }
    }
}
