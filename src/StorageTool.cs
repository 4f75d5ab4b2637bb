using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace Tools
{
    /// <summary>
    /// Saves classes as JSON files under Application.persistentDataPath, one file per type, and
    /// tells the player's area.
    /// </summary>
    public class StorageTool
    {
        /// <summary>
        /// The country the server answered ("中国" or "其他"); null until it answers.
        /// </summary>
        public static string g_Country;

        /// <summary>
        /// Like Unity's serializer, objects are made without running a constructor, so classes
        /// such as SpeedUp whose only constructor takes int arguments still load their float
        /// fields.
        /// </summary>
        private class FieldsContractResolver : DefaultContractResolver
        {
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (contract.DefaultCreator == null && !objectType.IsAbstract)
                {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                }
                return contract;
            }
        }

        private static JsonSerializerSettings m_Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsContractResolver(),
            Formatting = Formatting.Indented,
        };

        /// <summary>
        /// The device's region, e.g. "CN".
        /// </summary>
        public static string CountryCode()
        {
            return RegionInfo.CurrentRegion.TwoLetterISORegionName;
        }

        /// <summary>
        /// The server's answer when there is one, else the device's region.
        /// </summary>
        public static LocalAreaType GetLocalAreaType()
        {
            if (string.IsNullOrEmpty(g_Country))
            {
                return CountryCode() == "CN" ? LocalAreaType.China : LocalAreaType.Overseas;
            }
            return g_Country == "中国" ? LocalAreaType.China : LocalAreaType.Overseas;
        }

        private static string GetPath<T>()
        {
            return Path.Combine(Application.persistentDataPath, typeof(T).Name + ".json");
        }

        public static void SaveClassToLocal<T>(T data)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(GetPath<T>(), JsonConvert.SerializeObject(data, m_Settings));
        }

        /// <summary>
        /// A missing or unreadable file leaves data as it is.
        /// </summary>
        public static void LoadClassFromLocal<T>(ref T data)
        {
            string path = GetPath<T>();
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                T loaded = JsonConvert.DeserializeObject<T>(File.ReadAllText(path), m_Settings);
                if (loaded != null)
                {
                    data = loaded;
                }
            }
            catch (Exception e)
            {
                Debug.Log("LoadClassFromLocal " + path + " failed: " + e.Message);
            }
        }
    }
}
