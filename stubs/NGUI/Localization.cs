// Stand-in for NGUI's Localization (Tasharen NGUI 3.x, outside code, not served by any registry):
// the game's English texts, read once from the embedded data file Localization.txt
// (one "key=value" a line, "#" starts a comment line, "\n" in a value is a line break).
// A missing key returns the key itself, as NGUI does.
using System.Collections.Generic;
using System.IO;

public static class Localization
{
    static Dictionary<string, string> texts;

    public static string language { get; set; } = "English";

    public static string Get(string key)
    {
        if (texts == null) texts = Load();
        return key != null && texts.TryGetValue(key, out string text) ? text : key;
    }

    static Dictionary<string, string> Load()
    {
        var result = new Dictionary<string, string>();
        using Stream stream = typeof(Localization).Assembly.GetManifestResourceStream("Localization.txt");
        if (stream == null) return result;
        using var reader = new StreamReader(stream);
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            int eq = line.IndexOf('=');
            if (line.TrimStart().StartsWith("#") || eq <= 0) continue;
            result[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
        }
        return result;
    }
}
