/*
 * Keeps one level-info record of five strings in step with GDEDataManager under this item's key.
 * Setters write changes through at once. LoadFromDict fills the fields from a dictionary, and
 * LoadFromSavedData then reads the stored values over them. SaveToDict rebuilds a Game_LevelInfo
 * dictionary from the current values. The reset methods restore defaults in the manager before the
 * fields are read back, so that order has to be kept.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
	public class GDEGame_LevelInfoData : IGDEData
	{
		/// <summary>
		/// These strings are the field names in the dictionaries and the names used for
		/// GDEDataManager storage, so renaming one moves that field's data.
		/// </summary>
		private static string levelNameKey = "levelName";
		private static string backgroundImageKey = "backgroundImage";
		private static string defaultPlayPointKey = "defaultPlayPoint";
		private static string alterPlayPointKey = "alterPlayPoint";
		private static string alterPlayConditionKey = "alterPlayCondition";
		
		private string _levelName;
		private string _backgroundImage;
		private string _defaultPlayPoint;
		private string _alterPlayPoint;
		private string _alterPlayCondition;
		
		/// <summary>
		/// Registration with GDEDataManager uses the schema name and the key given here, which is
		/// why ShallowClone passes a fresh GUID to get a separate item.
		/// </summary>
		public GDEGame_LevelInfoData(string key)
			: base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		public string levelName
		{
			get
			{
				return _levelName;
			}
			set
			{
				// A write goes to the manager only when the value actually changes. Assigning the
				// same levelName again leaves the stored data untouched.
				if( _levelName != value )
				{
					_levelName = value;
					GDEDataManager.SetString(_key, levelNameKey, _levelName);
				}
			}
		}
		
		public string backgroundImage
		{
			get
			{
				return _backgroundImage;
			}
			set
			{
				if( _backgroundImage != value )
				{
					_backgroundImage = value;
					GDEDataManager.SetString(_key, backgroundImageKey, _backgroundImage);
				}
			}
		}
		
		public string defaultPlayPoint
		{
			get
			{
				return _defaultPlayPoint;
			}
			set
			{
				if( _defaultPlayPoint != value )
				{
					_defaultPlayPoint = value;
					GDEDataManager.SetString(_key, defaultPlayPointKey, _defaultPlayPoint);
				}
			}
		}
		
		public string alterPlayPoint
		{
			get
			{
				return _alterPlayPoint;
			}
			set
			{
				if( _alterPlayPoint != value )
				{
					_alterPlayPoint = value;
					GDEDataManager.SetString(_key, alterPlayPointKey, _alterPlayPoint);
				}
			}
		}
		
		public string alterPlayCondition
		{
			get
			{
				return _alterPlayCondition;
			}
			set
			{
				if( _alterPlayCondition != value )
				{
					_alterPlayCondition = value;
					GDEDataManager.SetString(_key, alterPlayConditionKey, _alterPlayCondition);
				}
			}
		}
		
		/// <summary>
		/// The _gdeSchema entry comes first. Each of the five properties is then converted with
		/// ToGDEDict under its own key and merged in.
		/// </summary>
		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> { { "_gdeSchema", "Game_LevelInfo" } };
			dict.Merge(true, levelName.ToGDEDict(levelNameKey));
			dict.Merge(true, backgroundImage.ToGDEDict(backgroundImageKey));
			dict.Merge(true, defaultPlayPoint.ToGDEDict(defaultPlayPointKey));
			dict.Merge(true, alterPlayPoint.ToGDEDict(alterPlayPointKey));
			dict.Merge(true, alterPlayCondition.ToGDEDict(alterPlayConditionKey));
			return dict;
		}
		
		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}
		
		/// <summary>
		/// _key must be set before LoadFromSavedData runs, because every manager lookup uses it.
		/// With a dictionary present, the stored values still override the ones read from it.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			
			if( dict == null )
			{
				LoadFromSavedData(dataKey);
				return;
			}
			dict.TryGetString(levelNameKey, out _levelName);
			dict.TryGetString(backgroundImageKey, out _backgroundImage);
			dict.TryGetString(defaultPlayPointKey, out _defaultPlayPoint);
			dict.TryGetString(alterPlayPointKey, out _alterPlayPoint);
			dict.TryGetString(alterPlayConditionKey, out _alterPlayCondition);
			LoadFromSavedData(dataKey);
		}
		
		/// <summary>
		/// The value already in each field is passed to GetString as its third argument.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_levelName = GDEDataManager.GetString(_key, levelNameKey, _levelName);
			_backgroundImage = GDEDataManager.GetString(_key, backgroundImageKey, _backgroundImage);
			_defaultPlayPoint = GDEDataManager.GetString(_key, defaultPlayPointKey, _defaultPlayPoint);
			_alterPlayPoint = GDEDataManager.GetString(_key, alterPlayPointKey, _alterPlayPoint);
			_alterPlayCondition = GDEDataManager.GetString(_key, alterPlayConditionKey, _alterPlayCondition);
		}
		
		/// <summary>
		/// Values are copied through the setters, so each non-null string is also written to the
		/// manager for the new GUID key. A null backgroundImage matches the clone's initial null
		/// and writes nothing.
		/// </summary>
		public GDEGame_LevelInfoData ShallowClone()
		{
			var clone = new GDEGame_LevelInfoData(Guid.NewGuid().ToString());
			
			clone.levelName = this.levelName;
			clone.backgroundImage = this.backgroundImage;
			clone.defaultPlayPoint = this.defaultPlayPoint;
			clone.alterPlayPoint = this.alterPlayPoint;
			clone.alterPlayCondition = this.alterPlayCondition;
			return clone;
		}
		
		/// <summary>
		/// Every field is a string, so the shallow copy is returned as the deep one.
		/// </summary>
		public GDEGame_LevelInfoData DeepClone()
		{
			return ShallowClone();
		}
		
		/// <summary>
		/// Only levelName is refreshed from the item's dictionary after the manager restores its
		/// default. The other four fields are unaffected.
		/// </summary>
		public void Reset_levelName()
		{
			GDEDataManager.ResetToDefault(_key, levelNameKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(levelNameKey, out _levelName);
		}
		
		public void Reset_backgroundImage()
		{
			GDEDataManager.ResetToDefault(_key, backgroundImageKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(backgroundImageKey, out _backgroundImage);
		}
		
		public void Reset_defaultPlayPoint()
		{
			GDEDataManager.ResetToDefault(_key, defaultPlayPointKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(defaultPlayPointKey, out _defaultPlayPoint);
		}
		
		public void Reset_alterPlayPoint()
		{
			GDEDataManager.ResetToDefault(_key, alterPlayPointKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(alterPlayPointKey, out _alterPlayPoint);
		}
		
		public void Reset_alterPlayCondition()
		{
			GDEDataManager.ResetToDefault(_key, alterPlayConditionKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(alterPlayConditionKey, out _alterPlayCondition);
		}
		
		/// <summary>
		/// Restoring all five defaults before the single fetch means LoadFromDict reads a fully
		/// reset dictionary. A null result makes LoadFromDict fall back to LoadFromSavedData.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, levelNameKey);
			GDEDataManager.ResetToDefault(_key, backgroundImageKey);
			GDEDataManager.ResetToDefault(_key, defaultPlayPointKey);
			GDEDataManager.ResetToDefault(_key, alterPlayPointKey);
			GDEDataManager.ResetToDefault(_key, alterPlayConditionKey);
			
			Dictionary<string, object> vals;
			GDEDataManager.Get(_key, out vals);
			LoadFromDict(_key, vals);
		}
	}
}
