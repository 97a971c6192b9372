/*
 * Fits a sprite into a square of iconSize by its longer side, keeping its atlas aspect ratio,
 * after zeroing the atlas sprite's padding.
 */
using UnityEngine;

public class DMGlobalFunctions : MonoBehaviour 
{
    public static void SetIconSize(UISprite iconSprite, int iconSize)
    {
        UISpriteData iconData = iconSprite.GetAtlasSprite();
        iconData.paddingLeft
            = iconData.paddingRight
            = iconData.paddingTop
            = iconData.paddingBottom = 0;
        if (iconData.width > iconData.height)
        {
            iconSprite.width = iconSize;
            // This is integer math: a 200x100 sprite at size 64 gets height 64*100/200 = 32.
            iconSprite.height = iconSize * iconData.height / iconData.width;
        }
        else
        {
            iconSprite.height = iconSize;
            iconSprite.width = iconSize * iconData.width / iconData.height;
        }
    }
}
