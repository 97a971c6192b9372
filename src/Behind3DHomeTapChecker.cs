/*
 * Keeps one full-screen NGUI widget whose collider catches taps behind the 3D home scene, and a
 * click asks DMHomeManager to recalculate its hidden UI. Awake keeps the first instance and
 * destroys later copies. Start must run before Enable or Disable because it caches the collider
 * they use.
 */
using UnityEngine;

public class Behind3DHomeTapChecker : MonoBehaviour 
{
    protected static Behind3DHomeTapChecker instance = null;
    public static Behind3DHomeTapChecker Instance { get { return instance; } }
	
	Collider _collider;

    //---------------------------------------------------------------------------------------
    // method

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    void OnApplicationQuit()
    {
        instance = null;
    }

    void Start ()
    {
        _collider = GetComponent<Collider>();

        UIWidget widget = GetComponent<UIWidget>();
        widget.width = Screen.width;
        widget.height = Screen.height;
	}

    public void Enable()
    {   
        _collider.enabled = true;
    }

    public void Disable()
    {
        _collider.enabled = false;
    }
    
	void OnClick ()
	{
		DMHomeManager.Instance.RecalculateHideUI();
	}
}
