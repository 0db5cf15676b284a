/*
 * Wraps one dialogue-item record with a single sprite-key string, cached in a field and mirrored
 * into GDEDataManager under this item's key; the setter and the load, reset and clone methods move
 * that one value between the cache, dictionaries and the manager.
 */
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
    public class GDEGame_DialogueItemData : IGDEData
    {
        private static string spriteKeyKey = "spriteKey";
        
        private string  _spriteKey;
        public GDEGame_DialogueItemData(string key) : base(key) 
        {GDEDataManager.RegisterItem(this.SchemaName(), key);}
        public string  spriteKey
        {
            get{ return _spriteKey; }
            set
            {
                // Only a changed value, compared by string contents, is sent to the manager.
                if(_spriteKey != value)
                {
                    _spriteKey = value;
                    GDEDataManager.SetString(_key, spriteKeyKey, _spriteKey);
                }
            }
        }
    
        public override Dictionary<string, object> SaveToDict()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", "Game_DialogueItem");
            dict.Merge(true, spriteKey.ToGDEDict(spriteKeyKey));
            return dict;
        }
        
        public override void UpdateCustomItems(bool rebuildKeyList)
        {
        }
        /// <summary>
        /// The key is set before any read because LoadFromSavedData uses it; a dictionary value,
        /// when given, becomes the third argument of the manager read.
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
                dict.TryGetString(spriteKeyKey, out _spriteKey);
                LoadFromSavedData(dataKey);
            }
        }
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _spriteKey = GDEDataManager.GetString(_key, spriteKeyKey,_spriteKey);
        }
        public GDEGame_DialogueItemData ShallowClone()
        {
            string clonedKey = System.Guid.NewGuid().ToString();
            
            var clone = new GDEGame_DialogueItemData(clonedKey);
            clone.spriteKey = spriteKey;
            return clone;
        }
        /// <summary>
        /// This is identical to ShallowClone, since a single string field leaves nothing shared to
        /// copy deeper.
        /// </summary>
        public GDEGame_DialogueItemData DeepClone()
        {
            var clone = this.ShallowClone();
            
            return clone;
        }
        
        //// Resets ////
        public void Reset_spriteKey()
        {
            // The default is restored in the manager and then read back from the fetched
            // dictionary into the cached field.
            GDEDataManager.ResetToDefault(_key, spriteKeyKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(spriteKeyKey, out _spriteKey);
        }
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, spriteKeyKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
    }
}
