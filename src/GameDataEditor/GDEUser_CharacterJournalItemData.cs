#if UNITY_EDITOR
using UnityEditor;
#endif
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
    public class GDEUser_CharacterJournalItemData : IGDEData
    {
		string _charInfoID;
		public string charInfoID
		{
			get
			{
				return _charInfoID;
			}
			set
			{
				if (_charInfoID != value)
				{
					_charInfoID = value;
					GDEDataManager.SetString(_key, charInfoIDKey, _charInfoID);
				}
			}
		}
		string _portraitKey;
		public string portraitKey
		{
			get
			{
				return _portraitKey;
			}
			set
			{
				if (_portraitKey != value)
				{
					_portraitKey = value;
					GDEDataManager.SetString(_key, portraitKeyKey, _portraitKey);
				}
			}
		}
		string _descriptionKey;
		public string descriptionKey
		{
			get
			{
				return _descriptionKey;
			}
			set
			{
				if (_descriptionKey != value)
				{
					_descriptionKey = value;
					GDEDataManager.SetString(_key, descriptionKeyKey, _descriptionKey);
				}
			}
		}
		public GDEUser_CharacterJournalItemData(string key) : base(key)
        {
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }

		#region Key Properties
		//KeyProperties
		static string charInfoIDKey = "charInfoID";
		static string portraitKeyKey = "portraitKey";
		static string descriptionKeyKey = "descriptionKey";
		#endregion
		public override Dictionary<string, object> SaveToDict()
        {
            var returnDict = new Dictionary<string, object>();
            returnDict.Add("_gdeSchema", "User_CharacterJournalItem");

            //各ステートパラメータごとに登録
            returnDict.Merge(true, charInfoID.ToGDEDict(charInfoIDKey));//各パラメータで登録
            returnDict.Merge(true, portraitKey.ToGDEDict(portraitKeyKey));//各パラメータで登録
            returnDict.Merge(true, descriptionKey.ToGDEDict(descriptionKeyKey));//各パラメータで登録

			return returnDict;
        }


		public override void UpdateCustomItems(bool rebuildKeyList)
        {
            
        }

        public override void LoadFromDict(string dataKey, Dictionary<string, object> dataDict)
        {
			_key = dataKey;
			if (dataDict == null)
			{
				//ロードデータがなければ、保存されているデータより適応させる
				LoadFromSavedData(dataKey);
			}
			else
			{
				//ロードデータがあれば、各パラメータを適応させていく
				dataDict.TryGetString(charInfoIDKey, out _charInfoID);
				dataDict.TryGetString(portraitKeyKey, out _portraitKey);
				dataDict.TryGetString(descriptionKeyKey, out _descriptionKey);
					LoadFromSavedData(dataKey);
			}
        }

        public override void LoadFromSavedData(string dataKey)
        {
			_key = dataKey;
			_charInfoID = GDEDataManager.GetString(_key, charInfoIDKey, _charInfoID);
			_portraitKey = GDEDataManager.GetString(_key, portraitKeyKey, _portraitKey);
			_descriptionKey = GDEDataManager.GetString(_key, descriptionKeyKey, _descriptionKey);
		}

        /// <summary>
        /// Clone this instance ShallowClone.
        /// </summary>
        public GDEUser_CharacterJournalItemData ShallowClone()
        {
			Guid guid = Guid.NewGuid();
			string guidKey = guid.ToString();
			GDEUser_CharacterJournalItemData user_characterJournalItemData = new GDEUser_CharacterJournalItemData(guidKey);
			user_characterJournalItemData.charInfoID = this.charInfoID;
			user_characterJournalItemData.portraitKey = this.portraitKey;
			user_characterJournalItemData.descriptionKey = this.descriptionKey;
			return user_characterJournalItemData;
        }
 
        /// <summary>
        /// Clone this instance DeepClone.
        /// </summary>
        public GDEUser_CharacterJournalItemData DeepClone()
        {
            GDEUser_CharacterJournalItemData user_characterJournalItemData = this.ShallowClone();
			return user_characterJournalItemData;
        }

		public void Reset_charInfoID()
		{
			GDEDataManager.ResetToDefault(_key, charInfoIDKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetString(charInfoIDKey, out _charInfoID);
		}
		public void Reset_portraitKey()
		{
			GDEDataManager.ResetToDefault(_key, portraitKeyKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetString(portraitKeyKey, out _portraitKey);
		}
		public void Reset_descriptionKey()
		{
			GDEDataManager.ResetToDefault(_key, descriptionKeyKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetString(descriptionKeyKey, out _descriptionKey);
		}
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, charInfoIDKey);
			GDEDataManager.ResetToDefault(_key, portraitKeyKey);
			GDEDataManager.ResetToDefault(_key, descriptionKeyKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			this.LoadFromDict(_key, resetData);
		}
    }
}
