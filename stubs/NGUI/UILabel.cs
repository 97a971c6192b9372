// Stand-in for NGUI's UILabel (Tasharen NGUI 3.x, outside code, not served by any registry):
// keeps its text and font settings; printedSize is measured plainly, one fontSize per character.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
    static readonly Regex colorTags = new Regex(@"\[(?:[0-9A-Fa-f]{6}|-)\]");
    string mText = "";

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int fontSize { get; set; } = 16;
    public int spacingX { get; set; }
    public int spacingY { get; set; }

    // Colour tags such as [15787D] and [-] are not printed, as in NGUI.
    public Vector2 printedSize
    {
        get
        {
            string shown = colorTags.Replace(mText, "");
            if (shown.Length == 0) return new Vector2(0f, 0f);
            string[] lines = shown.Split('\n');
            int longest = 0;
            foreach (string line in lines) if (line.Length > longest) longest = line.Length;
            float x = longest * fontSize + (longest > 1 ? (longest - 1) * spacingX : 0);
            float y = lines.Length * fontSize + (lines.Length - 1) * spacingY;
            return new Vector2(x, y);
        }
    }
}
