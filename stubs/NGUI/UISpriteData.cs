// Stand-in for NGUI's UISpriteData (Tasharen NGUI 3.x, outside code, not served by any registry):
// the size, border and padding of one sprite of an atlas.
public class UISpriteData
{
    public string name;
    public int width;
    public int height;
    public int borderLeft;
    public int paddingLeft;
    public int paddingRight;
    public int paddingTop;
    public int paddingBottom;
}
