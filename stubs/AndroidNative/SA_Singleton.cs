// Stand-in for SA_Singleton<T> of the Android Native plug-in (outside code no registry serves): a plain
// stand-in. The first use of `instance` makes the one instance on a new GameObject named after T; it
// is made again if that object was destroyed.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }

    protected static bool HasInstance
    {
        get { return _instance != null; }
    }
}
