/*
 * Extension helpers for components, UI text and transforms: add a component only when it is
 * missing, show translated or coin-formatted text, set a layer across a whole subtree, and convert
 * directions and angles. Both FormatCoin overloads build their text through GetFormatCoin and then
 * JoinCoin.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ExtendTool
{
    /// <summary>
    /// The index is the number of times GetFormatCoin divided the amount by 1000, and the last
    /// entry caps that count.
    /// </summary>
    private static readonly string[] CoinUnits = { "", "K", "M", "B", "T", "aa", "bb", "cc", "dd", "ee", "ff", "gg" };

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    /// <summary>Shows the key's text from the language table, formatted with the arguments.</summary>
    public static void SetText(this Text text, string key, params object[] args)
    {
        string str = Util.GetTransLationText(key);
        // Format runs only when arguments are given, so a plain string that contains braces is
        // shown as it is.
        text.text = args.Length > 0 ? string.Format(str, args) : str;
    }

    /// <summary>A coin amount in thousands units (1.50K, 2.35M...), with connectStr before it, or after it when forward is 1.</summary>
    public static void FormatCoin(this Text text, decimal coin, int fixNum = 2, string connectStr = null, int forward = 0)
    {
        text.text = JoinCoin(GetFormatCoin(coin, fixNum), connectStr, forward);
    }

    public static void FormatCoin(this InputField text, decimal coin, int fixNum = 2, string connectStr = null, int forward = 0)
    {
        text.text = JoinCoin(GetFormatCoin(coin, fixNum), connectStr, forward);
    }

    private static string JoinCoin(string coin, string connectStr, int forward)
    {
        if (string.IsNullOrEmpty(connectStr))
        {
            return coin;
        }
        return forward == 1 ? coin + connectStr : connectStr + coin;
    }

    public static string GetFormatCoin(decimal coin, int fixNum)
    {
        int unit = 0;
        // The amount is divided while its magnitude is at least 1000 and units remain: 1,234,567
        // becomes 1234.567 and then 1.234567 with unit 2, "M". Once the units run out the value
        // keeps its size, so it can show 1000 or more followed by "gg".
        while (System.Math.Abs(coin) >= 1000 && unit < CoinUnits.Length - 1)
        {
            coin /= 1000;
            unit++;
        }
        // Whole amounts below 1000 drop their decimals, so 500 shows as "500" while 500.5 shows as
        // "500.50".
        if (unit == 0 && coin == decimal.Truncate(coin))
        {
            fixNum = 0;
        }
        // ToZero cuts off the extra digits instead of rounding them: 1.239 thousand with fixNum 2
        // shows as "1.23K", not "1.24K".
        return decimal.Round(coin, fixNum, System.MidpointRounding.ToZero).ToString("F" + fixNum) + CoinUnits[unit];
    }

    public static void ChangeLayer(GameObject go, int layer)
    {
        // includeInactive is true, so inactive children change layer too.
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = layer;
        }
    }

    public static Vector3 ForwardToAngle(Vector3 forward)
    {
        return Quaternion.LookRotation(forward).eulerAngles;
    }

    /// <summary>Each angle mapped into (-180, 180].</summary>
    public static Vector3 AngleBetween180(this Vector3 angles)
    {
        for (int i = 0; i < 3; i++)
        {
            // C#'s % keeps the sign of the dividend. -270 stays -270 and then gains 360 to become
            // 90, 190 becomes -170, and 540 becomes 180 and stays there because the test is > 180.
            float a = angles[i] % 360f;
            if (a > 180f) a -= 360f;
            if (a <= -180f) a += 360f;
            angles[i] = a;
        }
        return angles;
    }
}
