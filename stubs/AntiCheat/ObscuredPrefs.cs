// Replacement for CodeStage Anti-Cheat Toolkit's ObscuredPrefs: values kept like PlayerPrefs (in memory).
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        /// <summary>
        /// Stores values unencrypted in PlayerPrefs under this plain prefix, unlike the real
        /// ObscuredPrefs, which encrypts keys and values.
        /// </summary>
        private const string Prefix = "Obscured.";

        public static bool HasKey(string key) { return PlayerPrefs.HasKey(Prefix + key); }
        public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(Prefix + key); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(Prefix + key, value); }
        public static string GetString(string key, string defaultValue = "") { return PlayerPrefs.GetString(Prefix + key, defaultValue); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(Prefix + key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return PlayerPrefs.GetInt(Prefix + key, defaultValue); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(Prefix + key, value); }
        public static float GetFloat(string key, float defaultValue = 0f) { return PlayerPrefs.GetFloat(Prefix + key, defaultValue); }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(Prefix + key, value ? 1 : 0); }
        public static bool GetBool(string key, bool defaultValue = false) { return PlayerPrefs.GetInt(Prefix + key, defaultValue ? 1 : 0) != 0; }
    }
}
