// Stand-in for NGUI's UISprite (Tasharen NGUI 3.x, outside code, not served by any registry):
// a widget naming a sprite of its atlas.
using UnityEngine;

public class UISprite : UIWidget
{
    public UIAtlas atlas { get; set; }
    public string spriteName { get; set; }

    // The sprite's data, found through the atlas and its replacement; null when either is missing.
    public UISpriteData GetAtlasSprite()
    {
        return atlas != null ? atlas.GetSprite(spriteName) : null;
    }
}
