// Stand-in for NGUI's UIScrollView (Tasharen NGUI 3.x, outside code, not served by any registry).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    // Nothing is dragged in the stand-in, so the content is always at its start position.
    public void ResetPosition()
    {
    }
}
