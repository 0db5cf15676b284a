// Replacement for GameDataEditor (GDE): IGDEData, the base of the generated GDE*Data classes, and the
// dictionary extension methods those classes call (TryGet*, Merge, ToGDEDict, SchemaName).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace GameDataEditor
{
    public abstract class IGDEData
    {
        protected string _key;

        public string Key => _key;

        /// <summary>Loads the item's values: its data file fields overlaid with its modified ones.</summary>
        protected IGDEData(string key)
        {
            _key = key;
            Dictionary<string, object> dict;
            GDEDataManager.Get(key, out dict);
            LoadFromDict(key, dict);
        }

        public abstract Dictionary<string, object> SaveToDict();
        public abstract void UpdateCustomItems(bool rebuildKeyList);
        public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);
        public abstract void LoadFromSavedData(string dataKey);
    }

    public static class GDEExtensions
    {
        /// <summary>The schema of a generated class: GDEGame_LevelInfoData -> Game_LevelInfo.</summary>
        public static string SchemaName<T>(this T data) where T : IGDEData
        {
            var name = data.GetType().Name;
            if (name.StartsWith("GDE")) name = name.Substring(3);
            if (name.EndsWith("Data")) name = name.Substring(0, name.Length - 4);
            return name;
        }

        /// <summary>Copies the entries of others into dict (replacing existing ones when overwrite).</summary>
        public static void Merge(this Dictionary<string, object> dict, bool overwrite, params Dictionary<string, object>[] others)
        {
            foreach (var other in others)
            {
                foreach (var entry in other)
                {
                    if (overwrite || !dict.ContainsKey(entry.Key)) dict[entry.Key] = entry.Value;
                }
            }
        }

        public static Dictionary<string, object> ToGDEDict<T>(this T value, string key)
        {
            return new Dictionary<string, object> { { key, ToStored(value) } };
        }

        public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool value)
        {
            return TryConvert(dict, key, out value, v => Convert.ToBoolean(v, CultureInfo.InvariantCulture));
        }

        public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value)
        {
            return TryConvert(dict, key, out value, v => Convert.ToInt32(v, CultureInfo.InvariantCulture));
        }

        public static bool TryGetFloat(this Dictionary<string, object> dict, string key, out float value)
        {
            return TryConvert(dict, key, out value, v => Convert.ToSingle(v, CultureInfo.InvariantCulture));
        }

        public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value)
        {
            return TryConvert(dict, key, out value, v => Convert.ToString(v, CultureInfo.InvariantCulture));
        }

        public static bool TryGetStringList(this Dictionary<string, object> dict, string key, out List<string> value)
        {
            return TryConvert(dict, key, out value, v => ((IEnumerable)v).Cast<object>().Select(o => Convert.ToString(o, CultureInfo.InvariantCulture)).ToList());
        }

        public static bool TryGetVector2(this Dictionary<string, object> dict, string key, out Vector2 value)
        {
            return TryConvert(dict, key, out value, v =>
            {
                var xy = (Dictionary<string, object>)v;
                return new Vector2(Convert.ToSingle(xy["x"], CultureInfo.InvariantCulture), Convert.ToSingle(xy["y"], CultureInfo.InvariantCulture));
            });
        }

        /// <summary>A value in the form the data file and ModifiedData hold (lists copied, Vector2 as { x, y }).</summary>
        internal static object ToStored(object value)
        {
            if (value is Vector2 v) return new Dictionary<string, object> { { "x", v.x }, { "y", v.y } };
            if (value is List<string> list) return new List<string>(list);
            return value;
        }

        // A null value reads as null for strings and lists and as missing for value types.
        private static bool TryConvert<T>(Dictionary<string, object> dict, string key, out T value, Func<object, T> convert)
        {
            value = default(T);
            object raw;
            if (dict == null || key == null || !dict.TryGetValue(key, out raw)) return false;
            if (raw == null) return !typeof(T).IsValueType;
            try
            {
                value = convert(raw);
                return true;
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException || e is KeyNotFoundException)
            {
                Debug.LogWarning("GDE: field " + key + " holds " + raw + ", not a " + typeof(T).Name);
                return false;
            }
        }
    }
}
