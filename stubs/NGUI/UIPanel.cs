// Stand-in for NGUI's UIPanel (Tasharen NGUI 3.x, outside code, not served by any registry):
// keeps its alpha and clipping settings; nothing is drawn or clipped.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha { get; set; } = 1f;
    public Vector2 clipSoftness { get; set; }
    // x, y, width and height given to SetRect.
    public Vector4 baseClipRegion { get; private set; }

    public void SetRect(float x, float y, float width, float height)
    {
        baseClipRegion = new Vector4(x, y, width, height);
    }
}
