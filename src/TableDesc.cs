/*
 * Row types for TableMgr's tables: each table file is named after its class without the trailing
 * "Desc", every header cell must exactly match a public field here, and each row becomes one
 * object made with new().
 */
using System.Collections.Generic;

/// <summary>
/// Looked up by ID through GetCarDesc; decimal and float cells are parsed with the invariant
/// culture, so the table writes decimals with a dot.
/// </summary>
public class CarDesc
{
    public int ID;
    public int level;
    public string name;
    public string icon;
    public string model;
    public float mapScale;
    public float uiScale;
    public decimal output_gold;
    public decimal output_gold_second;
    public int gold_interval;
    public int merge_exp;
    public decimal buy_gold;
    public float add_gold;
    public int buy_diamond;
    public decimal sell_gold;
    public int unlock_buy_gold_level;
    public int unlock_buy_diamond_level;
    public int bonusCar_level;
    public int diamond;
    public int share_diamond;
    public int desccontrol;
    public float mass;
    public float driftSpeed_percentage;
    public float flyTime;
    public float flyScale;
    public float control;
    public float turnFwdDuration;
    public float turnFwdAngleRate;
    public float turnTiltAngle;
}

public class UserLevelDataDesc
{
    public int ID;
    /// <summary>
    /// PlayerData.InitData sizes a new player's garage to the largest max_plane over all rows.
    /// </summary>
    public int max_plane;
    public int level_up_exp;
    public decimal level_up_reward;
    public int reward_diamond;
}

public class RoadDesc
{
    public int ID;
    public float speedmax;
    public decimal reward;
    public int diamonds;
    public int weatherID;
    public int sceneColor;
    /// <summary>
    /// Written in the table as ids joined by '|', such as "3|7|2"; an empty cell gives an empty
    /// list.
    /// </summary>
    public List<int> blocks;
}

public class GridGroupDesc
{
    public int ID;
    public List<int> blocks;
}

public class GridDesc
{
    public int ID;
    public int resId;
    /// <summary>
    /// Enum cells go through Enum.Parse, which takes the member name or its number and matches
    /// names case-sensitively.
    /// </summary>
    public E_MapGridDir dir;
    public float width;
    public float length;
    public float height;
    public E_MapGridAligne align;
    public float liftHeight;
}

public class GridResDesc
{
    public int ID;
    public string name;
    public float length;
    public float width;
}

public class SceneColorDesc
{
    public int ID;
    public int R;
    public int G;
    public int B;
    public string texture;
}

public class RoadModelDesc
{
    public int ID;
    public string name;
    public RoadEndPointEnum type;
}

public class WeatherDesc
{
    public int ID;
    public string CameraPrefab;
    public string LightPrefab;
}

/// <summary>
/// Types with no ID field, such as this one, can only be read as whole lists from TableMgr.
/// </summary>
public class OfflineRewardDesc
{
    public int min_time;
    public int max_time;
    public float revenue_multiple;
}

public class PrizeDesc
{
    public string text;
    public string icon;
    public int weight;
}

public class HintDesc
{
    public string icon;
    public string text;
    public SpinTypeEnum type;
    public int num;
}

/// <summary>
/// Its table file is Tables/dayslogin, taken from the class name as written.
/// </summary>
public class daysloginDesc
{
    public int day;
    public int type;
    public int reward;
    public int multiple_reward;
}

public class TaskDesc
{
    public int ID;
    public int task_id;
    public int task_type;
    public int task_subtype;
    public int accept_level;
    public string complete_condition;
    public string comm_award;
    public string task_name;
    public string task_desc;
    public string mission_icon;
}

public class BoostPriceDesc
{
    public int boost_id;
    public int diamond_price;
    public string text_name;
    public string text_desc;
    public float time_hour;
    public string icon;
}

public class FreeFonusDesc
{
    /// <summary>
    /// GetFreeFonusDesc keys this table by the lowercase id, so the header cell must read "id".
    /// </summary>
    public int id;
    public int type;
    public int rate;
    public string desc;
    public int weigth;
    public int time;
    public string hintImage;
    public string hintText;
}

public class ItemDesc
{
    public int ID;
    public int type;
    public int level;
    public string name;
    public string desc;
    public float value;
    public string icon;
    public decimal price;
}

public class ADCarsDesc
{
    public int ID;
    public List<int> random_levelList;
    public List<int> random_weightList;
}

public class FreeCarsDesc
{
    public int ID;
    public List<int> random_levelList;
    public List<int> random_weightList;
}

public class FreeCarsLevelUpDesc
{
    public int ID;
    public int freelevelup_chance;
    public int plus_level;
}

public class SoundDesc
{
    public string Name;
    public AudioType eType;
}

/// <summary>
/// Read one row at a time by its Key through GetConfDesc; Value stays a string, and any conversion
/// is left to the caller.
/// </summary>
public class ConfDesc
{
    public string Key;
    public string Value;
}
