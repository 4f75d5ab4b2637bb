/*
 * Static helpers for localized text, lenient string-to-number parsing, time formatting, screen
 * aspect checks and re-parenting. The language table loads lazily on the first lookup and then
 * stays cached in a static dictionary for the rest of the run.
 */
using System.Collections.Generic;
using UnityEngine;

public class Util
{
    private static Dictionary<string, string> m_LanguageDic;

    /// <summary>The key's text from Tables/Language ("key TAB text" a line); an unknown key shows as itself.</summary>
    public static string GetTransLationText(string key)
    {
        if (m_LanguageDic == null)
        {
            // Loads once; a later line with the same key overwrites an earlier one, lines with
            // fewer than two columns are skipped, and columns after the second are ignored.
            m_LanguageDic = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>("Tables/Language");
            foreach (string line in asset.text.Split('\n'))
            {
                string[] cols = line.TrimEnd('\r').Split('\t');
                if (cols.Length >= 2)
                {
                    // A literal backslash-n in the table becomes a real line break, so
                    // "Hello\nWorld" shows on two lines.
                    m_LanguageDic[cols[0]] = cols[1].Replace("\\n", "\n");
                }
            }
        }
        string text;
        // A null key returns null, and a missing key returns the key itself, so untranslated text
        // shows its key.
        return key != null && m_LanguageDic.TryGetValue(key, out text) ? text : key;
    }

    public static int Str2Int(string str)
    {
        int value;
        // A failed parse leaves 0, so "abc" and "" both give 0; decimal parsing uses the current
        // culture.
        int.TryParse(str, out value);
        return value;
    }

    public static decimal Str2Decimal(string str)
    {
        decimal value;
        decimal.TryParse(str, out value);
        return value;
    }

    public static int[] Str2IntArray(string str, char separator)
    {
        // An unparsable part becomes 0: "1,x,3" with ',' gives [1,0,3], and an empty string gives
        // [0].
        string[] strs = Str2StringArray(str, separator);
        int[] values = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            values[i] = Str2Int(strs[i]);
        }
        return values;
    }

    public static string[] Str2StringArray(string str, char separator)
    {
        return str.Split(separator);
    }

    /// <summary>Seconds as mm:ss.</summary>
    public static string ChageSecondsToMinutes(int seconds)
    {
        // 125 gives "02:05"; minutes are not capped at 59, so 6000 gives "100:00".
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>Seconds as hh:mm:ss.</summary>
    public static string ChageSecondsbyMinutes(int seconds)
    {
        // 3725 gives 3725/3600 = 1 hour, 125/60 = 2 minutes and 5 seconds, shown as "01:02:05".
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }

    /// <summary>A screen taller than 16:9 has a notch to keep clear of.</summary>
    public static bool Flag_ExternScreen()
    {
        // 1080x1920 gives 1.778, which is not above 1.788; 1080x2340 gives 2.167, which is.
        return (float)Screen.height / Screen.width > 16f / 9f + 0.01f;
    }

    public static void SetParent(GameObject child, GameObject parent)
    {
        // False keeps the child's local values instead of its world pose; position and scale are
        // then reset, but rotation is left as it was.
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = Vector3.zero;
        child.transform.localScale = Vector3.one;
    }
}
