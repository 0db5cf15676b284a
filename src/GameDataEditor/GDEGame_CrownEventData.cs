/*
 * Holds one crown-event record as six cached fields, each mirrored into GDEDataManager under this
 * item's key. Setters update the cache and call the manager only when the value changes.
 * LoadFromDict and LoadFromSavedData fill the cache from a dictionary and then from the manager,
 * and SaveToDict builds a dictionary back from the properties. The Reset methods restore defaults
 * in the manager and then re-read the cache, and the clone methods copy values into a newly
 * registered item with a GUID key.
 */
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
    public class GDEGame_CrownEventData : IGDEData
    {
        /// <summary>
        /// These strings are the field names used as keys both in the manager and in dictionaries,
        /// and the setters, SaveToDict, LoadFromDict and the Reset methods all share them, so
        /// renaming one changes where that value is stored and read.
        /// </summary>
        private static string didAchieveGoalKey = "didAchieveGoal";
        private static string didGetRewardKey = "didGetReward";
        private static string periodMinuteKey = "periodMinute";
        private static string rewardCrownKey = "rewardCrown";
        private static string crownEventStartDateKey = "crownEventStartDate";

        private static string goalConditionKey = "goalCondition";
        
        private bool  _didAchieveGoal;
        private bool  _didGetReward;
        private int  _periodMinute;
        private int  _rewardCrown;
        private string  _crownEventStartDate;
        private string  _goalCondition;
        /// <summary>
        /// The key goes to the base constructor, and the instance is then registered with the
        /// manager under this class's schema name, so every instance, clones included, is
        /// registered on creation.
        /// </summary>
        public GDEGame_CrownEventData(string key) : base(key) 
        {GDEDataManager.RegisterItem(this.SchemaName(), key);}
        public bool  didAchieveGoal
        {
            get{ return _didAchieveGoal; }
            set
            {
                // Comparing first skips the manager call when nothing changed, so assigning false
                // to a field that already holds false stores nothing.
                if(_didAchieveGoal != value)
                {
                    _didAchieveGoal = value;
                    GDEDataManager.SetBool(_key, didAchieveGoalKey, _didAchieveGoal);
                }
            }
        }
        public bool  didGetReward
        {
            get{ return _didGetReward; }
            set
            {
                if(_didGetReward != value)
                {
                    _didGetReward = value;
                    GDEDataManager.SetBool(_key, didGetRewardKey, _didGetReward);
                }
            }
        }
        public int  periodMinute
        {
            get{ return _periodMinute; }
            set
            {
                if(_periodMinute != value)
                {
                    _periodMinute = value;
                    GDEDataManager.SetInt(_key, periodMinuteKey, _periodMinute);
                }
            }
        }
        public int  rewardCrown
        {
            get{ return _rewardCrown; }
            set
            {
                if(_rewardCrown != value)
                {
                    _rewardCrown = value;
                    GDEDataManager.SetInt(_key, rewardCrownKey, _rewardCrown);
                }
            }
        }
        public string  crownEventStartDate
        {
            get{ return _crownEventStartDate; }
            set
            {
                // String != compares contents and handles null, so replacing null with "" counts
                // as a change and is written, while assigning an equal string is not.
                if(_crownEventStartDate != value)
                {
                    _crownEventStartDate = value;
                    GDEDataManager.SetString(_key, crownEventStartDateKey, _crownEventStartDate);
                }
            }
        }
        public string  goalCondition
        {
            get{ return _goalCondition; }
            set
            {
                if(_goalCondition != value)
                {
                    _goalCondition = value;
                    GDEDataManager.SetString(_key, goalConditionKey, _goalCondition);
                }
            }
        }
    
        /// <summary>
        /// The dictionary is built from the current property values rather than from the manager
        /// and is tagged with the schema name under "_gdeSchema"; each field adds whatever entries
        /// its ToGDEDict call returns.
        /// </summary>
        public override Dictionary<string, object> SaveToDict()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", "Game_CrownEvent");
            dict.Merge(true, didAchieveGoal.ToGDEDict(didAchieveGoalKey));
            dict.Merge(true, didGetReward.ToGDEDict(didGetRewardKey));
            dict.Merge(true, periodMinute.ToGDEDict(periodMinuteKey));
            dict.Merge(true, rewardCrown.ToGDEDict(rewardCrownKey));
            dict.Merge(true, crownEventStartDate.ToGDEDict(crownEventStartDateKey));
            dict.Merge(true, goalCondition.ToGDEDict(goalConditionKey));
            return dict;
        }
        
        /// <summary>
        /// Empty: every field here is a bool, int or string, and nothing is refreshed whatever
        /// rebuildKeyList is.
        /// </summary>
        public override void UpdateCustomItems(bool rebuildKeyList)
        {
        }
        /// <summary>
        /// _key is set first because LoadFromSavedData reads with it. With a dictionary, each field
        /// is read from it and then passed as the third argument of the manager read. With null,
        /// the manager read gets the current cached values instead.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            if (null == dict)
            {
                LoadFromSavedData(dataKey);
            }
            else
            {
                dict.TryGetBool(didAchieveGoalKey, out _didAchieveGoal);
                dict.TryGetBool(didGetRewardKey, out _didGetReward);
                dict.TryGetInt(periodMinuteKey, out _periodMinute);
                dict.TryGetInt(rewardCrownKey, out _rewardCrown);
                dict.TryGetString(crownEventStartDateKey, out _crownEventStartDate);
                dict.TryGetString(goalConditionKey, out _goalCondition);
                LoadFromSavedData(dataKey);
            }
        }
        /// <summary>
        /// Each GetX call receives the field's current value as its third argument, and its result
        /// overwrites that field; the six reads do not depend on each other.
        /// </summary>
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _didAchieveGoal = GDEDataManager.GetBool(_key, didAchieveGoalKey,_didAchieveGoal);
            _didGetReward = GDEDataManager.GetBool(_key, didGetRewardKey,_didGetReward);
            _periodMinute = GDEDataManager.GetInt(_key, periodMinuteKey,_periodMinute);
            _rewardCrown = GDEDataManager.GetInt(_key, rewardCrownKey,_rewardCrown);
            _crownEventStartDate = GDEDataManager.GetString(_key, crownEventStartDateKey,_crownEventStartDate);
            _goalCondition = GDEDataManager.GetString(_key, goalConditionKey,_goalCondition);
        }
        /// <summary>
        /// The GUID key keeps the clone's entry separate from the source's. Copying goes through
        /// the setters, so any value equal to the clone's starting value is not written; for
        /// example, rewardCrown 0 or didGetReward false makes no SetInt or SetBool call for the
        /// clone.
        /// </summary>
        public GDEGame_CrownEventData ShallowClone()
        {
            string clonedKey = System.Guid.NewGuid().ToString();
            
            var clone = new GDEGame_CrownEventData(clonedKey);
            clone.didAchieveGoal = didAchieveGoal;
            clone.didGetReward = didGetReward;
            clone.periodMinute = periodMinute;
            clone.rewardCrown = rewardCrown;
            clone.crownEventStartDate = crownEventStartDate;
            clone.goalCondition = goalCondition;
            return clone;
        }
        /// <summary>
        /// This returns the same result as ShallowClone, because bools, ints and strings leave
        /// nothing shared to copy deeper.
        /// </summary>
        public GDEGame_CrownEventData DeepClone()
        {
            var clone = this.ShallowClone();
            
            return clone;
        }
        
        //// Resets ////
        public void Reset_didAchieveGoal()
        {
            // The manager default is restored first; the item's dictionary is then fetched and
            // only this field is read back, so the getter reflects the reset.
            GDEDataManager.ResetToDefault(_key, didAchieveGoalKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(didAchieveGoalKey, out _didAchieveGoal);
        }
        public void Reset_didGetReward()
        {
            GDEDataManager.ResetToDefault(_key, didGetRewardKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetBool(didGetRewardKey, out _didGetReward);
        }
        public void Reset_periodMinute()
        {
            GDEDataManager.ResetToDefault(_key, periodMinuteKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(periodMinuteKey, out _periodMinute);
        }
        public void Reset_rewardCrown()
        {
            GDEDataManager.ResetToDefault(_key, rewardCrownKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetInt(rewardCrownKey, out _rewardCrown);
        }
        public void Reset_crownEventStartDate()
        {
            GDEDataManager.ResetToDefault(_key, crownEventStartDateKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(crownEventStartDateKey, out _crownEventStartDate);
        }
        public void Reset_goalCondition()
        {
            GDEDataManager.ResetToDefault(_key, goalConditionKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(goalConditionKey, out _goalCondition);
        }
        /// <summary>
        /// All six keys are reset before a single reload through LoadFromDict, which reads the
        /// fetched dictionary and then the manager; if Get leaves the dictionary null, only the
        /// manager read runs.
        /// </summary>
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, crownEventStartDateKey);
            GDEDataManager.ResetToDefault(_key, goalConditionKey);
            GDEDataManager.ResetToDefault(_key, periodMinuteKey);
            GDEDataManager.ResetToDefault(_key, didAchieveGoalKey);
            GDEDataManager.ResetToDefault(_key, didGetRewardKey);
            GDEDataManager.ResetToDefault(_key, rewardCrownKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
    }
}
