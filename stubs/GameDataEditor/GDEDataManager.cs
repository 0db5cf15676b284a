// Replacement for GameDataEditor (GDE): GDEDataManager, the runtime store of the GDE data file.
//
// The host (the game's start) calls Init(filePath) or InitFromText(json) once. The data file is a JSON object:
//   {
//     "<itemKey>": { "_gdeSchema": "<Schema>", "<field>": <value>, ... },
//     ...
//   }
// An item is an entry with a "_gdeSchema" string. Values: string, number (int or float), true/false,
// [ "a", "b" ] (string list), { "x": 1.5, "y": 2 } (Vector2). Other entries (GDE's schema definitions)
// may be present; they are kept but belong to no schema.
// Default data (the file) is kept apart from ModifiedData (values set at run time). Save() writes ModifiedData
// as JSON to PlayerPrefs; Init reads it back from there, so saved values survive a later load.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
    public static class GDEDataManager
    {
        private const string SchemaField = "_gdeSchema";
        private const string PrefsKey = "GDE_ModifiedData";

        /// <summary>The default data, as loaded from the data file: item key -> fields.</summary>
        public static Dictionary<string, Dictionary<string, object>> DataDictionary { get; private set; } = new Dictionary<string, Dictionary<string, object>>();

        /// <summary>Values set at run time: item key -> fields. Save() persists it.</summary>
        public static Dictionary<string, Dictionary<string, object>> ModifiedData { get; private set; } = new Dictionary<string, Dictionary<string, object>>();

        /// <summary>The file where older game versions kept modified data (the patch deletes it); Save() uses PlayerPrefs.</summary>
        public static string modifiedDataPath => Path.Combine(Application.persistentDataPath, "ModifiedData.json");

        /// <summary>Loads the data file at filePath and the saved modified data.</summary>
        public static bool Init(string filePath)
        {
            if (!File.Exists(filePath))
            {
                Debug.LogError("GDE data file not found: " + filePath);
                return false;
            }
            return InitFromText(File.ReadAllText(filePath));
        }

        /// <summary>Loads the data file's text and the saved modified data.</summary>
        public static bool InitFromText(string json)
        {
            DataDictionary = ParseItems(json);
            ModifiedData = ParseItems(PlayerPrefs.GetString(PrefsKey, "{}"));
            return true;
        }

        /// <summary>Saves ModifiedData to PlayerPrefs.</summary>
        public static void Save()
        {
            PlayerPrefs.SetString(PrefsKey, JsonSerializer.Serialize(ModifiedData));
            PlayerPrefs.Save();
        }

        /// <summary>Drops every modified value, in memory and saved.</summary>
        public static void ClearSaved()
        {
            ModifiedData.Clear();
            PlayerPrefs.DeleteKey(PrefsKey);
        }

        /// <summary>The item: its default fields overlaid with its modified ones; false (and null) when unknown.</summary>
        public static bool Get(string key, out Dictionary<string, object> data)
        {
            data = null;
            Dictionary<string, object> item;
            if (key != null && DataDictionary.TryGetValue(key, out item))
            {
                data = new Dictionary<string, object>(item);
            }
            if (key != null && ModifiedData.TryGetValue(key, out item))
            {
                data = data ?? new Dictionary<string, object>();
                data.Merge(true, item);
            }
            return data != null;
        }

        /// <summary>The keys of every item of the schema, in data file order; false when there is none.</summary>
        public static bool GetAllDataKeysBySchema(string schema, out List<string> keys)
        {
            keys = DataDictionary.Where(e => IsOfSchema(e.Value, schema)).Select(e => e.Key)
                .Concat(ModifiedData.Where(e => !DataDictionary.ContainsKey(e.Key) && IsOfSchema(e.Value, schema)).Select(e => e.Key))
                .ToList();
            return keys.Count > 0;
        }

        /// <summary>Makes an item created at run time (a key not in the data file) an item of the schema.</summary>
        public static void RegisterItem(string schema, string key)
        {
            if (!DataDictionary.ContainsKey(key))
            {
                Set(key, SchemaField, schema);
            }
        }

        /// <summary>Drops the modified value of a field, so that it reads its default again.</summary>
        public static void ResetToDefault(string key, string field)
        {
            Dictionary<string, object> item;
            if (ModifiedData.TryGetValue(key, out item) && item.Remove(field) && item.Count == 0)
            {
                ModifiedData.Remove(key);
            }
        }

        public static bool GetBool(string key, string field, bool defaultValue)
        {
            bool value;
            return Holder(key, field).TryGetBool(field, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, string field, int defaultValue)
        {
            int value;
            return Holder(key, field).TryGetInt(field, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key, string field, float defaultValue)
        {
            float value;
            return Holder(key, field).TryGetFloat(field, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string field, string defaultValue)
        {
            string value;
            return Holder(key, field).TryGetString(field, out value) ? value : defaultValue;
        }

        public static List<string> GetStringList(string key, string field, List<string> defaultValue)
        {
            List<string> value;
            return Holder(key, field).TryGetStringList(field, out value) ? value : defaultValue;
        }

        public static Vector2 GetVector2(string key, string field, Vector2 defaultValue)
        {
            Vector2 value;
            return Holder(key, field).TryGetVector2(field, out value) ? value : defaultValue;
        }

        public static void SetBool(string key, string field, bool value) { Set(key, field, value); }
        public static void SetInt(string key, string field, int value) { Set(key, field, value); }
        public static void SetFloat(string key, string field, float value) { Set(key, field, value); }
        public static void SetString(string key, string field, string value) { Set(key, field, value); }
        public static void SetStringList(string key, string field, List<string> value) { Set(key, field, value); }
        public static void SetVector2(string key, string field, Vector2 value) { Set(key, field, value); }

        private static void Set(string key, string field, object value)
        {
            Dictionary<string, object> item;
            if (!ModifiedData.TryGetValue(key, out item))
            {
                ModifiedData[key] = item = new Dictionary<string, object>();
            }
            item[field] = GDEExtensions.ToStored(value);
        }

        /// <summary>The item dictionary that holds the field: the modified one first, then the default one.</summary>
        private static Dictionary<string, object> Holder(string key, string field)
        {
            Dictionary<string, object> item;
            if (ModifiedData.TryGetValue(key, out item) && item.ContainsKey(field)) return item;
            if (DataDictionary.TryGetValue(key, out item) && item.ContainsKey(field)) return item;
            return null;
        }

        private static bool IsOfSchema(Dictionary<string, object> item, string schema)
        {
            object value;
            return item.TryGetValue(SchemaField, out value) && value as string == schema;
        }

        private static Dictionary<string, Dictionary<string, object>> ParseItems(string json)
        {
            var items = new Dictionary<string, Dictionary<string, object>>();
            if (NewCore.MiniJson.Deserialize(json) is Dictionary<string, object> root)
            {
                foreach (var entry in root)
                {
                    if (entry.Value is Dictionary<string, object> item) items[entry.Key] = item;
                }
            }
            return items;
        }
    }
}
