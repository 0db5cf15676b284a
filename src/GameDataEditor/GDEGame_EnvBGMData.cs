/*
 * Keeps one environment-sound record with two float loop-delay bounds and two strings, cached in
 * fields and mirrored into GDEDataManager under this item's key. Setters call the manager only
 * when a value changes. LoadFromDict reads a dictionary, and LoadFromSavedData then passes those
 * values to the manager reads. SaveToDict rebuilds a dictionary tagged "Game_EnvBGM" from the
 * properties. The resets restore defaults in the manager and re-read the cache, and clones copy
 * values into a new GUID-keyed item.
 */
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
    public class GDEGame_EnvBGMData : IGDEData
    {
        /// <summary>
        /// The setters, SaveToDict, the load methods and the resets all share these key strings,
        /// and each must match the stored field name for its value to be found.
        /// </summary>
        private static string loopDelayMinKey = "loopDelayMin";
        private static string loopDelayMaxKey = "loopDelayMax";
        private static string playPointKey = "playPoint";
        private static string soundNameKey = "soundName";
        
        private float  _loopDelayMin;
        private float  _loopDelayMax;
        private string  _playPoint;
        private string  _soundName;
        /// <summary>
        /// Registration with the manager happens in the constructor, so clones are registered as
        /// well.
        /// </summary>
        public GDEGame_EnvBGMData(string key) : base(key) 
        {GDEDataManager.RegisterItem(this.SchemaName(), key);}
        public float  loopDelayMin
        {
            get{ return _loopDelayMin; }
            set
            {
                // With float !=, NaN is never equal to itself, so assigning NaN calls the manager
                // every time, while 0 and -0 compare equal and do not.
                if(_loopDelayMin != value)
                {
                    _loopDelayMin = value;
                    GDEDataManager.SetFloat(_key, loopDelayMinKey, _loopDelayMin);
                }
            }
        }
        /// <summary>
        /// This value is stored apart from loopDelayMin; neither setter compares the two, so the
        /// pair can hold any order.
        /// </summary>
        public float  loopDelayMax
        {
            get{ return _loopDelayMax; }
            set
            {
                if(_loopDelayMax != value)
                {
                    _loopDelayMax = value;
                    GDEDataManager.SetFloat(_key, loopDelayMaxKey, _loopDelayMax);
                }
            }
        }
        public string  playPoint
        {
            get{ return _playPoint; }
            set
            {
                if(_playPoint != value)
                {
                    _playPoint = value;
                    GDEDataManager.SetString(_key, playPointKey, _playPoint);
                }
            }
        }
        public string  soundName
        {
            get{ return _soundName; }
            set
            {
                if(_soundName != value)
                {
                    _soundName = value;
                    GDEDataManager.SetString(_key, soundNameKey, _soundName);
                }
            }
        }
    
        /// <summary>
        /// Entries come from the cached properties, not from the manager, plus the "_gdeSchema"
        /// tag.
        /// </summary>
        public override Dictionary<string, object> SaveToDict()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", "Game_EnvBGM");
            dict.Merge(true, loopDelayMin.ToGDEDict(loopDelayMinKey));
            dict.Merge(true, loopDelayMax.ToGDEDict(loopDelayMaxKey));
            dict.Merge(true, playPoint.ToGDEDict(playPointKey));
            dict.Merge(true, soundName.ToGDEDict(soundNameKey));
            return dict;
        }
        
        public override void UpdateCustomItems(bool rebuildKeyList)
        {
        }
        /// <summary>
        /// Dictionary values are read into the fields first so that LoadFromSavedData passes them
        /// to the manager as the third argument; with null, the fields' earlier values are passed
        /// instead.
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
                dict.TryGetFloat(loopDelayMinKey, out _loopDelayMin);
                dict.TryGetFloat(loopDelayMaxKey, out _loopDelayMax);
                dict.TryGetString(playPointKey, out _playPoint);
                dict.TryGetString(soundNameKey, out _soundName);
                LoadFromSavedData(dataKey);
            }
        }
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _loopDelayMin = GDEDataManager.GetFloat(_key, loopDelayMinKey,_loopDelayMin);
            _loopDelayMax = GDEDataManager.GetFloat(_key, loopDelayMaxKey,_loopDelayMax);
            _playPoint = GDEDataManager.GetString(_key, playPointKey,_playPoint);
            _soundName = GDEDataManager.GetString(_key, soundNameKey,_soundName);
        }
        /// <summary>
        /// Because copying goes through the setters, values equal to the new clone's starting
        /// values (0f, null) are not written; for example, a loopDelayMin of 0 makes no SetFloat
        /// call for the clone.
        /// </summary>
        public GDEGame_EnvBGMData ShallowClone()
        {
            string clonedKey = System.Guid.NewGuid().ToString();
            
            var clone = new GDEGame_EnvBGMData(clonedKey);
            clone.loopDelayMin = loopDelayMin;
            clone.loopDelayMax = loopDelayMax;
            clone.playPoint = playPoint;
            clone.soundName = soundName;
            return clone;
        }
        public GDEGame_EnvBGMData DeepClone()
        {
            var clone = this.ShallowClone();
            
            return clone;
        }
        
        //// Resets ////
        public void Reset_loopDelayMin()
        {
            // The manager default is restored, then only this field is read back from the fetched
            // dictionary so the cached value matches it.
            GDEDataManager.ResetToDefault(_key, loopDelayMinKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(loopDelayMinKey, out _loopDelayMin);
        }
        public void Reset_loopDelayMax()
        {
            GDEDataManager.ResetToDefault(_key, loopDelayMaxKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetFloat(loopDelayMaxKey, out _loopDelayMax);
        }
        public void Reset_playPoint()
        {
            GDEDataManager.ResetToDefault(_key, playPointKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(playPointKey, out _playPoint);
        }
        public void Reset_soundName()
        {
            GDEDataManager.ResetToDefault(_key, soundNameKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(soundNameKey, out _soundName);
        }
        public void ResetAll()
        {
            // All four keys are reset before a single reload through LoadFromDict, which refreshes
            // every field in one pass instead of four separate reads.
            GDEDataManager.ResetToDefault(_key, playPointKey);
            GDEDataManager.ResetToDefault(_key, soundNameKey);
            GDEDataManager.ResetToDefault(_key, loopDelayMinKey);
            GDEDataManager.ResetToDefault(_key, loopDelayMaxKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
    }
}
