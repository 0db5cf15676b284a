#if UNITY_EDITOR
using UnityEditor;
#endif
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
    public class GDEUser_AchievementItemData : IGDEData
    {
		bool _isUnlocked;
		public bool isUnlocked
		{
			get
			{
				return _isUnlocked;
			}
			set
			{
				if (_isUnlocked != value)
				{
					_isUnlocked = value;
					GDEDataManager.SetBool(_key, isUnlockedKey, _isUnlocked);
				}
			}
		}
		bool _isVerified;
		public bool isVerified
		{
			get
			{
				return _isVerified;
			}
			set
			{
				if (_isVerified != value)
				{
					_isVerified = value;
					GDEDataManager.SetBool(_key, isVerifiedKey, _isVerified);
				}
			}
		}
		int _order;
		public int order
		{
			get
			{
				return _order;
			}
			set
			{
				if (_order != value)
				{
					_order = value;
					GDEDataManager.SetInt(_key, orderKey, _order);
				}
			}
		}
		string _name;
		public string name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name != value)
				{
					_name = value;
					GDEDataManager.SetString(_key, nameKey, _name);
				}
			}
		}
		string _localizedTitleKey;
		public string localizedTitleKey
		{
			get
			{
				return _localizedTitleKey;
			}
			set
			{
				if (_localizedTitleKey != value)
				{
					_localizedTitleKey = value;
					GDEDataManager.SetString(_key, localizedTitleKeyKey, _localizedTitleKey);
				}
			}
		}
		string _achievementType;
		public string achievementType
		{
			get
			{
				return _achievementType;
			}
			set
			{
				if (_achievementType != value)
				{
					_achievementType = value;
					GDEDataManager.SetString(_key, achievementTypeKey, _achievementType);
				}
			}
		}
		public List<string> popupContents;
		public void Set_popupContents()
		{
			GDEDataManager.SetStringList(_key, popupContentsKey, popupContents);
		}
		public GDEUser_AchievementItemData(string key) : base(key)
        {
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }

		#region Key Properties
		//KeyProperties
		static string isUnlockedKey = "isUnlocked";
		static string isVerifiedKey = "isVerified";
		static string orderKey = "order";
		static string nameKey = "name";
		static string localizedTitleKeyKey = "localizedTitleKey";
		static string achievementTypeKey = "achievementType";
		static string popupContentsKey = "popupContents";
		#endregion
		public override Dictionary<string, object> SaveToDict()
        {
            var returnDict = new Dictionary<string, object>();
            returnDict.Add("_gdeSchema", "User_AchievementItem");

            //各ステートパラメータごとに登録
            returnDict.Merge(true, isUnlocked.ToGDEDict(isUnlockedKey));//各パラメータで登録
            returnDict.Merge(true, isVerified.ToGDEDict(isVerifiedKey));//各パラメータで登録
            returnDict.Merge(true, order.ToGDEDict(orderKey));//各パラメータで登録
            returnDict.Merge(true, name.ToGDEDict(nameKey));//各パラメータで登録
            returnDict.Merge(true, localizedTitleKey.ToGDEDict(localizedTitleKeyKey));//各パラメータで登録
            returnDict.Merge(true, achievementType.ToGDEDict(achievementTypeKey));//各パラメータで登録
			returnDict.Merge(true, popupContents.ToGDEDict(popupContentsKey));//各パラメータで登録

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
				dataDict.TryGetBool(isUnlockedKey, out _isUnlocked);
				dataDict.TryGetBool(isVerifiedKey, out _isVerified);
				dataDict.TryGetInt(orderKey, out _order);
				dataDict.TryGetString(nameKey, out _name);
				dataDict.TryGetString(localizedTitleKeyKey, out _localizedTitleKey);
				dataDict.TryGetString(achievementTypeKey, out _achievementType);
				dataDict.TryGetStringList(popupContentsKey, out this.popupContents);
					LoadFromSavedData(dataKey);
			}
        }

        public override void LoadFromSavedData(string dataKey)
        {
			_key = dataKey;
			_isUnlocked = GDEDataManager.GetBool(_key, isUnlockedKey, _isUnlocked);
			_isVerified = GDEDataManager.GetBool(_key, isVerifiedKey, _isVerified);
			_order = GDEDataManager.GetInt(_key, orderKey, _order);
			_name = GDEDataManager.GetString(_key, nameKey, _name);
			_localizedTitleKey = GDEDataManager.GetString(_key, localizedTitleKeyKey, _localizedTitleKey);
			_achievementType = GDEDataManager.GetString(_key, achievementTypeKey, _achievementType);
			this.popupContents = GDEDataManager.GetStringList(_key, popupContentsKey, this.popupContents);
		}

        /// <summary>
        /// Clone this instance ShallowClone.
        /// </summary>
        public GDEUser_AchievementItemData ShallowClone()
        {
			Guid guid = Guid.NewGuid();
			string guidKey = guid.ToString();
			GDEUser_AchievementItemData user_achievementItemData = new GDEUser_AchievementItemData(guidKey);
			user_achievementItemData.isUnlocked = this.isUnlocked;
			user_achievementItemData.isVerified = this.isVerified;
			user_achievementItemData.order = this.order;
			user_achievementItemData.name = this.name;
			user_achievementItemData.localizedTitleKey = this.localizedTitleKey;
			user_achievementItemData.achievementType = this.achievementType;
			user_achievementItemData.popupContents = new List<string>(this.popupContents);
				user_achievementItemData.Set_popupContents();
			return user_achievementItemData;
        }
 
        /// <summary>
        /// Clone this instance DeepClone.
        /// </summary>
        public GDEUser_AchievementItemData DeepClone()
        {
            GDEUser_AchievementItemData user_achievementItemData = this.ShallowClone();
			return user_achievementItemData;
        }

		public void Reset_isUnlocked()
		{
			GDEDataManager.ResetToDefault(_key, isUnlockedKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetBool(isUnlockedKey, out _isUnlocked);
		}
		public void Reset_isVerified()
		{
			GDEDataManager.ResetToDefault(_key, isVerifiedKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetBool(isVerifiedKey, out _isVerified);
		}
		public void Reset_order()
		{
			GDEDataManager.ResetToDefault(_key, orderKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetInt(orderKey, out _order);
		}
		public void Reset_name()
		{
			GDEDataManager.ResetToDefault(_key, nameKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetString(nameKey, out _name);
		}
		public void Reset_localizedTitleKey()
		{
			GDEDataManager.ResetToDefault(_key, localizedTitleKeyKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetString(localizedTitleKeyKey, out _localizedTitleKey);
		}
		public void Reset_achievementType()
		{
			GDEDataManager.ResetToDefault(_key, achievementTypeKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetString(achievementTypeKey, out _achievementType);
		}
		public void Reset_popupContents()
		{
			GDEDataManager.ResetToDefault(_key, popupContentsKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetStringList(popupContentsKey, out this.popupContents);
		}
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, nameKey);
			GDEDataManager.ResetToDefault(_key, localizedTitleKeyKey);
			GDEDataManager.ResetToDefault(_key, orderKey);
			GDEDataManager.ResetToDefault(_key, isUnlockedKey);
			GDEDataManager.ResetToDefault(_key, isVerifiedKey);
			GDEDataManager.ResetToDefault(_key, achievementTypeKey);
			GDEDataManager.ResetToDefault(_key, popupContentsKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			this.LoadFromDict(_key, resetData);
		}
    }
}
