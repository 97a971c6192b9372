// Stand-in for NGUI's UIWidget (Tasharen NGUI 3.x, outside code, not served by any registry):
// a widget that keeps its size, colour, alpha and depth; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public int depth { get; set; }
    public Color color { get; set; } = Color.white;

    // NGUI keeps the widget's alpha in its colour.
    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }
}
