// Stand-in for NGUI's UIAtlas (Tasharen NGUI 3.x, outside code, not served by any registry):
// sprite data by name. A plain asset here (the host makes one with `new UIAtlas()`, fills
// spriteList and registers it for Resources.Load); an atlas with a replacement answers from it.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : Object
{
    UIAtlas mReplacement;

    public List<UISpriteData> spriteList = new List<UISpriteData>();

    public UIAtlas replacement
    {
        get { return mReplacement; }
        set { mReplacement = value != this ? value : null; }
    }

    public UISpriteData GetSprite(string name)
    {
        if (replacement != null) return replacement.GetSprite(name);
        foreach (UISpriteData sprite in spriteList)
            if (sprite.name == name) return sprite;
        return null;
    }
}
