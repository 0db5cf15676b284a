#if UNITY_EDITOR
using UnityEditor;
#endif
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
    public class GDEUser_InfoData : IGDEData
    {
		bool _shouldPatch;
		public bool shouldPatch
		{
			get
			{
				return _shouldPatch;
			}
			set
			{
				if (_shouldPatch != value)
				{
					_shouldPatch = value;
					GDEDataManager.SetBool(_key, shouldPatchKey, _shouldPatch);
				}
			}
		}
		bool _didRateApp;
		public bool didRateApp
		{
			get
			{
				return _didRateApp;
			}
			set
			{
				if (_didRateApp != value)
				{
					_didRateApp = value;
					GDEDataManager.SetBool(_key, didRateAppKey, _didRateApp);
				}
			}
		}
		string _prevVersion;
		public string prevVersion
		{
			get
			{
				return _prevVersion;
			}
			set
			{
				if (_prevVersion != value)
				{
					_prevVersion = value;
					GDEDataManager.SetString(_key, prevVersionKey, _prevVersion);
				}
			}
		}
		string _version;
		public string version
		{
			get
			{
				return _version;
			}
			set
			{
				if (_version != value)
				{
					_version = value;
					GDEDataManager.SetString(_key, versionKey, _version);
				}
			}
		}
		string _Language;
		public string Language
		{
			get
			{
				return _Language;
			}
			set
			{
				if (_Language != value)
				{
					_Language = value;
					GDEDataManager.SetString(_key, LanguageKey, _Language);
				}
			}
		}
		public GDEUser_InfoData(string key) : base(key)
        {
            GDEDataManager.RegisterItem(this.SchemaName(), key);
        }

		#region Key Properties
		//KeyProperties
		static string shouldPatchKey = "shouldPatch";
		static string didRateAppKey = "didRateApp";
		static string prevVersionKey = "prevVersion";
		static string versionKey = "version";
		static string LanguageKey = "Language";
		#endregion
		public override Dictionary<string, object> SaveToDict()
        {
            var returnDict = new Dictionary<string, object>();
            returnDict.Add("_gdeSchema", "User_Info");

            //各ステートパラメータごとに登録
            returnDict.Merge(true, shouldPatch.ToGDEDict(shouldPatchKey));//各パラメータで登録
            returnDict.Merge(true, didRateApp.ToGDEDict(didRateAppKey));//各パラメータで登録
            returnDict.Merge(true, prevVersion.ToGDEDict(prevVersionKey));//各パラメータで登録
            returnDict.Merge(true, version.ToGDEDict(versionKey));//各パラメータで登録
            returnDict.Merge(true, Language.ToGDEDict(LanguageKey));//各パラメータで登録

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
				dataDict.TryGetBool(shouldPatchKey, out _shouldPatch);
				dataDict.TryGetBool(didRateAppKey, out _didRateApp);
				dataDict.TryGetString(prevVersionKey, out _prevVersion);
				dataDict.TryGetString(versionKey, out _version);
				dataDict.TryGetString(LanguageKey, out _Language);
					LoadFromSavedData(dataKey);
			}
        }

        public override void LoadFromSavedData(string dataKey)
        {
			_key = dataKey;
			_shouldPatch = GDEDataManager.GetBool(_key, shouldPatchKey, _shouldPatch);
			_didRateApp = GDEDataManager.GetBool(_key, didRateAppKey, _didRateApp);
			_prevVersion = GDEDataManager.GetString(_key, prevVersionKey, _prevVersion);
			_version = GDEDataManager.GetString(_key, versionKey, _version);
			_Language = GDEDataManager.GetString(_key, LanguageKey, _Language);
		}

        /// <summary>
        /// Clone this instance ShallowClone.
        /// </summary>
        public GDEUser_InfoData ShallowClone()
        {
			Guid guid = Guid.NewGuid();
			string guidKey = guid.ToString();
			GDEUser_InfoData user_infoData = new GDEUser_InfoData(guidKey);
			user_infoData.shouldPatch = this.shouldPatch;
			user_infoData.didRateApp = this.didRateApp;
			user_infoData.prevVersion = this.prevVersion;
			user_infoData.version = this.version;
			user_infoData.Language = this.Language;
			return user_infoData;
        }
 
        /// <summary>
        /// Clone this instance DeepClone.
        /// </summary>
        public GDEUser_InfoData DeepClone()
        {
            GDEUser_InfoData user_infoData = this.ShallowClone();
			return user_infoData;
        }

		public void Reset_shouldPatch()
		{
			GDEDataManager.ResetToDefault(_key, shouldPatchKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetBool(shouldPatchKey, out _shouldPatch);
		}
		public void Reset_didRateApp()
		{
			GDEDataManager.ResetToDefault(_key, didRateAppKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetBool(didRateAppKey, out _didRateApp);
		}
		public void Reset_prevVersion()
		{
			GDEDataManager.ResetToDefault(_key, prevVersionKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetString(prevVersionKey, out _prevVersion);
		}
		public void Reset_version()
		{
			GDEDataManager.ResetToDefault(_key, versionKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetString(versionKey, out _version);
		}
		public void Reset_Language()
		{
			GDEDataManager.ResetToDefault(_key, LanguageKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			resetData.TryGetString(LanguageKey, out _Language);
		}
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, prevVersionKey);
			GDEDataManager.ResetToDefault(_key, versionKey);
			GDEDataManager.ResetToDefault(_key, shouldPatchKey);
			GDEDataManager.ResetToDefault(_key, didRateAppKey);
			GDEDataManager.ResetToDefault(_key, LanguageKey);
			Dictionary<string, object> resetData;
			GDEDataManager.Get(_key, out resetData);
			this.LoadFromDict(_key, resetData);
		}
    }
}
