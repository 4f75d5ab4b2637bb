/*
 * Reads each table from Resources the first time its row type is asked for and keeps it for the
 * life of the process. GetList returns the cached list itself, so all callers share one instance.
 * GetDesc builds a key-to-row dictionary from that list on first use and answers later lookups
 * from it. Load turns the text into rows field by field through reflection, and Parse converts
 * each cell to its field's type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Game
{
    public class TableMgr
    {
        private const string cfg_TablePath = "Tables/";

        private static TableMgr g_Instance = null;
        /// <summary>
        /// Maps each row type to its List&lt;T&gt;; only GetList fills it.
        /// </summary>
        private Dictionary<Type, object> m_ListDic = new Dictionary<Type, object>();
        /// <summary>
        /// Maps each row type to a Dictionary&lt;K, T&gt;; the key type and key selector of the
        /// first GetDesc call for a type are the ones kept.
        /// </summary>
        private Dictionary<Type, object> m_DescDic = new Dictionary<Type, object>();

        public static TableMgr GetInstance()
        {
            if (g_Instance == null)
            {
                g_Instance = new TableMgr();
            }
            return g_Instance;
        }

        public CarDesc GetCarDesc(int id)
        {
            return GetDesc<int, CarDesc>(id, p => p.ID);
        }

        public List<CarDesc> GetCarDescList()
        {
            return GetList<CarDesc>();
        }

        public UserLevelDataDesc GetUserLevelDataDesc(int id)
        {
            return GetDesc<int, UserLevelDataDesc>(id, p => p.ID);
        }

        public List<UserLevelDataDesc> GetUserLevelDataDescList()
        {
            return GetList<UserLevelDataDesc>();
        }

        public RoadDesc GetRoadDesc(int id)
        {
            return GetDesc<int, RoadDesc>(id, p => p.ID);
        }

        public GridGroupDesc GetGridGroupDesc(int id)
        {
            return GetDesc<int, GridGroupDesc>(id, p => p.ID);
        }

        public GridDesc GetGridDesc(int id)
        {
            return GetDesc<int, GridDesc>(id, p => p.ID);
        }

        public GridResDesc GetGridResDesc(int id)
        {
            return GetDesc<int, GridResDesc>(id, p => p.ID);
        }

        public SceneColorDesc GetSceneColorDesc(int id)
        {
            return GetDesc<int, SceneColorDesc>(id, p => p.ID);
        }

        public RoadModelDesc GetRoadModelDesc(int id)
        {
            return GetDesc<int, RoadModelDesc>(id, p => p.ID);
        }

        public List<WeatherDesc> GetWeatherDescList()
        {
            return GetList<WeatherDesc>();
        }

        public List<OfflineRewardDesc> GeOfflineRewardDescList()
        {
            return GetList<OfflineRewardDesc>();
        }

        public List<PrizeDesc> GetPrizeDescList()
        {
            return GetList<PrizeDesc>();
        }

        public List<HintDesc> GetHintDescList()
        {
            return GetList<HintDesc>();
        }

        public List<daysloginDesc> GetdaysloginDescList()
        {
            return GetList<daysloginDesc>();
        }

        public List<TaskDesc> GetTaskDescList()
        {
            return GetList<TaskDesc>();
        }

        public List<BoostPriceDesc> GetBoostPriceDescList()
        {
            return GetList<BoostPriceDesc>();
        }

        public FreeFonusDesc GetFreeFonusDesc(int id)
        {
            return GetDesc<int, FreeFonusDesc>(id, p => p.id);
        }

        public List<FreeFonusDesc> GetFreeFonusDescList()
        {
            return GetList<FreeFonusDesc>();
        }

        public ItemDesc GetItemDesc(int id)
        {
            return GetDesc<int, ItemDesc>(id, p => p.ID);
        }

        public List<ItemDesc> GetItemDescList()
        {
            return GetList<ItemDesc>();
        }

        public ADCarsDesc GetADCarsDesc(int id)
        {
            return GetDesc<int, ADCarsDesc>(id, p => p.ID);
        }

        public FreeCarsDesc GetFreeCarsDesc(int id)
        {
            return GetDesc<int, FreeCarsDesc>(id, p => p.ID);
        }

        public FreeCarsLevelUpDesc GetFreeCarsLevelUpDesc(int id)
        {
            return GetDesc<int, FreeCarsLevelUpDesc>(id, p => p.ID);
        }

        public List<SoundDesc> GetSoundDescList()
        {
            return GetList<SoundDesc>();
        }

        public ConfDesc GetConfDesc(string key)
        {
            return GetDesc<string, ConfDesc>(key, p => p.Key);
        }

        private List<T> GetList<T>() where T : new()
        {
            object list;
            if (!m_ListDic.TryGetValue(typeof(T), out list))
            {
                list = Load<T>();
                m_ListDic.Add(typeof(T), list);
            }
            return (List<T>)list;
        }

        private T GetDesc<K, T>(K id, Func<T, K> key) where T : new()
        {
            object dic;
            if (!m_DescDic.TryGetValue(typeof(T), out dic))
            {
                // ToDictionary throws ArgumentException when two rows share a key, so keys in a
                // keyed table must be unique; the throw happens before Add, so nothing is cached
                // and the next call builds the dictionary again.
                dic = GetList<T>().ToDictionary(key);
                m_DescDic.Add(typeof(T), dic);
            }
            // An id with no row leaves desc at its default, so a missing row comes back as null
            // instead of throwing.
            T desc;
            ((Dictionary<K, T>)dic).TryGetValue(id, out desc);
            return desc;
        }

        /// <summary>
        /// Reads Resources/Tables/&lt;row class name without "Desc"&gt;: tab-separated, the first line
        /// names the public fields, one row a line; lists of ints are written "1|2|3".
        /// </summary>
        private static List<T> Load<T>() where T : new()
        {
            string name = typeof(T).Name;
            // Strips the "Desc" suffix, so CarDesc reads Tables/Car and FreeFonusDesc reads
            // Tables/FreeFonus.
            TextAsset asset = Resources.Load<TextAsset>(cfg_TablePath + name.Substring(0, name.Length - "Desc".Length));
            // Removing carriage returns lets files saved with Windows line endings split cleanly
            // on '\n'.
            string[] lines = asset.text.Replace("\r", "").Split('\n');
            // Header cells are matched to public fields by exact, case-sensitive name; a header
            // with no matching field gives null here.
            FieldInfo[] fields = lines[0].Split('\t').Select(p => typeof(T).GetField(p)).ToArray();
            List<T> list = new List<T>();
            for (int i = 1; i < lines.Length; i++)
            {
                // Blank lines, such as the one after a trailing newline, are skipped.
                if (lines[i].Length == 0)
                {
                    continue;
                }
                string[] cells = lines[i].Split('\t');
                T desc = new T();
                // Columns are matched by position, so every row needs at least as many
                // tab-separated cells as the header has names.
                for (int j = 0; j < fields.Length; j++)
                {
                    fields[j].SetValue(desc, Parse(fields[j].FieldType, cells[j]));
                }
                list.Add(desc);
            }
            return list;
        }

        private static object Parse(Type type, string cell)
        {
            if (type == typeof(List<int>))
            {
                // Empty pieces are dropped, so "4||6" gives [4, 6] and an empty cell gives an
                // empty list; a non-numeric piece makes int.Parse throw FormatException.
                return cell.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, cell);
            }
            // The invariant culture keeps "0.5" meaning one half on devices whose locale uses a
            // decimal comma; string fields get the cell unchanged.
            return Convert.ChangeType(cell, type, CultureInfo.InvariantCulture);
        }
    }
}
