/*
 * Holds the config table's key names, and its two getters look up a key's row through TableMgr and
 * parse its Value text as a float or an int.
 */
using System.Globalization;

public class Excel_Conf
{
    public const string daibi_recycle = "daibi_recycle";
    public const string end_video_num = "end_video_num";
    public const string open_airDrop_level = "open_airDrop_level";
    public const string open_spin_level = "open_spin_level";
    public const string open_timeItem_level = "open_timeItem_level";
    public const string trash_delay_time = "trash_delay_time";
    public const string trash_scale_time = "trash_scale_time";

    public static float GetConfigFloatValue(string key)
    {
        // The invariant culture makes "0.5" read as one half whatever the machine's locale is;
        // text that is not a number throws a FormatException.
        return float.Parse(Game.TableMgr.GetInstance().GetConfDesc(key).Value, CultureInfo.InvariantCulture);
    }

    public static int GetConfigIntValue(string key)
    {
        return int.Parse(Game.TableMgr.GetInstance().GetConfDesc(key).Value, CultureInfo.InvariantCulture);
    }
}
