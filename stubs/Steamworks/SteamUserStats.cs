// Plain stand-in for Steamworks.NET's achievements (SteamUserStats): no Steam client is reached. It records the
// calls: SetAchievement/ClearAchievement change the local state, StoreStats commits it as what Steam would hold;
// no real service behind it.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly Dictionary<string, bool> _achievements = new Dictionary<string, bool>();
        private static readonly Dictionary<string, bool> _stored = new Dictionary<string, bool>();

        public static bool SetAchievement(string name)
        {
            _achievements[name] = true;
            return true;
        }

        public static bool ClearAchievement(string name)
        {
            _achievements[name] = false;
            return true;
        }

        /// <summary>Commits the achievements set or cleared so far.</summary>
        public static bool StoreStats()
        {
            foreach (var entry in _achievements) _stored[entry.Key] = entry.Value;
            return true;
        }

        /// <summary>Whether the achievement is unlocked in what was stored.</summary>
        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = _stored.TryGetValue(name, out var value) && value;
            return true;
        }
    }
}
