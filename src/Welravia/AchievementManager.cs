using UnityEngine;
using Steamworks;

namespace Welravia
{
    /// <summary>
    /// Hands the game's achievements on to Steam: an achievement unlocked in the game (GDE User_AchievementItem)
    /// is set and stored as the Steam achievement of the same name.
    /// </summary>
    public class AchievementManager : MonoBehaviour
    {
        private static AchievementManager _instance;

        public static AchievementManager instance
        {
            get
            {
                // The first access with no instance creates one on an object kept across scene
                // loads, so this getter never returns null.
                if (_instance == null)
                {
                    var go = new GameObject("AchievementManager");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<AchievementManager>();
                }

                return _instance;
            }
        }

        private void Awake()
        {
            // A later AchievementManager does not replace the first. Only the first one to awake
            // becomes the instance.
            if (_instance == null)
            {
                _instance = this;
            }
        }

        private void OnDestroy()
        {
            // Only the current instance clears the field, so destroying a duplicate leaves the
            // instance in place.
            if (_instance == this)
            {
                _instance = null;
            }
        }

        public void UnlockSteamAchievement(string achievementName)
        {
            Debug.Log("UnlockSteamAchievement : " + achievementName);

            if (string.IsNullOrEmpty(achievementName))
            {
                return;
            }

            // SetAchievement changes the local stats; StoreStats then sends them to Steam.
            SteamUserStats.SetAchievement(achievementName);
            SteamUserStats.StoreStats();
        }
    }
}
