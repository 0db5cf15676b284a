/*
 * Wraps one dialogue-illustration record that holds a single string, cached in a field and
 * mirrored into GDEDataManager under this item's key. The setter calls the manager only when the
 * value changes. The load methods fill the field from a dictionary and then from the manager, and
 * the reset and clone methods follow the same route for that one field.
 */
using System.Collections.Generic;
using GameDataEditor;

namespace GameDataEditor
{
    public class GDEGame_DialogueIllustrationData : IGDEData
    {
        private static string dialogueIllustrationSpriteKeyKey = "dialogueIllustrationSpriteKey";
        
        private string  _dialogueIllustrationSpriteKey;
        /// <summary>
        /// Every new instance, clones included, is registered with the manager under this class's
        /// schema name.
        /// </summary>
        public GDEGame_DialogueIllustrationData(string key) : base(key) 
        {GDEDataManager.RegisterItem(this.SchemaName(), key);}
        public string  dialogueIllustrationSpriteKey
        {
            get{ return _dialogueIllustrationSpriteKey; }
            set
            {
                // Values are compared by string contents, so an unchanged value is not written,
                // while a change from null to "" is.
                if(_dialogueIllustrationSpriteKey != value)
                {
                    _dialogueIllustrationSpriteKey = value;
                    GDEDataManager.SetString(_key, dialogueIllustrationSpriteKeyKey, _dialogueIllustrationSpriteKey);
                }
            }
        }
    
        public override Dictionary<string, object> SaveToDict()
        {
            var dict = new Dictionary<string, object>();
            dict.Add("_gdeSchema", "Game_DialogueIllustration");
            dict.Merge(true, dialogueIllustrationSpriteKey.ToGDEDict(dialogueIllustrationSpriteKeyKey));
            return dict;
        }
        
        public override void UpdateCustomItems(bool rebuildKeyList)
        {
        }
        /// <summary>
        /// With a dictionary, its value is read first and then passed to the manager read in
        /// LoadFromSavedData; with null, that read gets the field's current value instead.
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
                dict.TryGetString(dialogueIllustrationSpriteKeyKey, out _dialogueIllustrationSpriteKey);
                LoadFromSavedData(dataKey);
            }
        }
        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
            _dialogueIllustrationSpriteKey = GDEDataManager.GetString(_key, dialogueIllustrationSpriteKeyKey,_dialogueIllustrationSpriteKey);
        }
        /// <summary>
        /// The clone gets a fresh GUID key; if the source value is null, the setter sees no change
        /// and writes nothing for the clone.
        /// </summary>
        public GDEGame_DialogueIllustrationData ShallowClone()
        {
            string clonedKey = System.Guid.NewGuid().ToString();
            
            var clone = new GDEGame_DialogueIllustrationData(clonedKey);
            clone.dialogueIllustrationSpriteKey = dialogueIllustrationSpriteKey;
            return clone;
        }
        public GDEGame_DialogueIllustrationData DeepClone()
        {
            var clone = this.ShallowClone();
            
            return clone;
        }
        
        //// Resets ////
        public void Reset_dialogueIllustrationSpriteKey()
        {
            GDEDataManager.ResetToDefault(_key, dialogueIllustrationSpriteKeyKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            dict.TryGetString(dialogueIllustrationSpriteKeyKey, out _dialogueIllustrationSpriteKey);
        }
        /// <summary>
        /// The one key is reset, then the field is reloaded through LoadFromDict, which also
        /// handles a null dictionary.
        /// </summary>
        public void ResetAll()
        {
            GDEDataManager.ResetToDefault(_key, dialogueIllustrationSpriteKeyKey);
            Dictionary<string, object> dict = null;
            GDEDataManager.Get(_key, out dict);
            LoadFromDict(_key, dict);
        }
    }
}
