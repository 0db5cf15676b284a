/*
 * Holds one illustration record, made of one bool and seven strings, and mirrors it in
 * GDEDataManager under this item's key. Each property setter writes a changed value straight to
 * the manager, so no separate save call is needed. LoadFromDict takes values from a supplied
 * dictionary first, and LoadFromSavedData then reads the manager's stored values over them.
 * SaveToDict works the other way and builds a schema-tagged dictionary from the properties. The
 * Reset_ methods and ResetAll have the manager restore defaults and then read the affected fields
 * back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
	public class GDEGame_IllustDataData : IGDEData
	{
		/// <summary>
		/// Each key names one field in two places: the dictionaries used by LoadFromDict and
		/// SaveToDict, and the GDEDataManager calls. Changing a string here changes where that
		/// field is stored and looked up.
		/// </summary>
		private static string isUnlockedKey = "isUnlocked";
		private static string illustIDKey = "illustID";
		private static string spriteKeyKey = "spriteKey";
		private static string thumbnailSpriteKeyKey = "thumbnailSpriteKey";
		private static string IllustSoundPlaypointKey = "IllustSoundPlaypoint";
		private static string acquisitionTypeKey = "acquisitionType";
		private static string openConditionEventFullNameKey = "openConditionEventFullName";
		private static string captionKeyKey = "captionKey";
		
		/// <summary>
		/// The load and reset methods assign these backing fields directly, which bypasses the
		/// setters, so those assignments send nothing to GDEDataManager.
		/// </summary>
		private bool _isUnlocked;
		private string _illustID;
		private string _spriteKey;
		private string _thumbnailSpriteKey;
		private string _IllustSoundPlaypoint;
		private string _acquisitionType;
		private string _openConditionEventFullName;
		private string _captionKey;
		
		/// <summary>
		/// Every instance registers with GDEDataManager under SchemaName() and its key, including
		/// the instances that ShallowClone creates.
		/// </summary>
		public GDEGame_IllustDataData(string key)
			: base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		public bool isUnlocked
		{
			get
			{
				return _isUnlocked;
			}
			set
			{
				// The inequality check skips the manager call when the value is unchanged, so
				// setting isUnlocked to true twice stores it only once.
				if( _isUnlocked != value )
				{
					_isUnlocked = value;
					GDEDataManager.SetBool(_key, isUnlockedKey, _isUnlocked);
				}
			}
		}
		
		public string illustID
		{
			get
			{
				return _illustID;
			}
			set
			{
				// Strings compare by value here, so an equal but separate string causes no write,
				// while a change from null to an empty string counts as a change and is written.
				if( _illustID != value )
				{
					_illustID = value;
					GDEDataManager.SetString(_key, illustIDKey, _illustID);
				}
			}
		}
		
		public string spriteKey
		{
			get
			{
				return _spriteKey;
			}
			set
			{
				if( _spriteKey != value )
				{
					_spriteKey = value;
					GDEDataManager.SetString(_key, spriteKeyKey, _spriteKey);
				}
			}
		}
		
		public string thumbnailSpriteKey
		{
			get
			{
				return _thumbnailSpriteKey;
			}
			set
			{
				if( _thumbnailSpriteKey != value )
				{
					_thumbnailSpriteKey = value;
					GDEDataManager.SetString(_key, thumbnailSpriteKeyKey, _thumbnailSpriteKey);
				}
			}
		}
		
		public string IllustSoundPlaypoint
		{
			get
			{
				return _IllustSoundPlaypoint;
			}
			set
			{
				if( _IllustSoundPlaypoint != value )
				{
					_IllustSoundPlaypoint = value;
					GDEDataManager.SetString(_key, IllustSoundPlaypointKey, _IllustSoundPlaypoint);
				}
			}
		}
		
		public string acquisitionType
		{
			get
			{
				return _acquisitionType;
			}
			set
			{
				if( _acquisitionType != value )
				{
					_acquisitionType = value;
					GDEDataManager.SetString(_key, acquisitionTypeKey, _acquisitionType);
				}
			}
		}
		
		public string openConditionEventFullName
		{
			get
			{
				return _openConditionEventFullName;
			}
			set
			{
				if( _openConditionEventFullName != value )
				{
					_openConditionEventFullName = value;
					GDEDataManager.SetString(_key, openConditionEventFullNameKey, _openConditionEventFullName);
				}
			}
		}
		
		public string captionKey
		{
			get
			{
				return _captionKey;
			}
			set
			{
				if( _captionKey != value )
				{
					_captionKey = value;
					GDEDataManager.SetString(_key, captionKeyKey, _captionKey);
				}
			}
		}
		
		/// <summary>
		/// Reads each value through its getter, wraps it with ToGDEDict under the field's key, and
		/// merges the result into a dictionary that starts with a _gdeSchema entry of
		/// Game_IllustData.
		/// </summary>
		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> { { "_gdeSchema", "Game_IllustData" } };
			dict.Merge(true, isUnlocked.ToGDEDict(isUnlockedKey));
			dict.Merge(true, illustID.ToGDEDict(illustIDKey));
			dict.Merge(true, spriteKey.ToGDEDict(spriteKeyKey));
			dict.Merge(true, thumbnailSpriteKey.ToGDEDict(thumbnailSpriteKeyKey));
			dict.Merge(true, IllustSoundPlaypoint.ToGDEDict(IllustSoundPlaypointKey));
			dict.Merge(true, acquisitionType.ToGDEDict(acquisitionTypeKey));
			dict.Merge(true, openConditionEventFullName.ToGDEDict(openConditionEventFullNameKey));
			dict.Merge(true, captionKey.ToGDEDict(captionKeyKey));
			return dict;
		}
		
		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}
		
		/// <summary>
		/// Sets the key first, so LoadFromSavedData and any later setter address the same item. A
		/// null dictionary goes straight to LoadFromSavedData. Otherwise matching entries are
		/// copied into the fields, and the stored values are still read last.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			
			if( dict == null )
			{
				LoadFromSavedData(dataKey);
				return;
			}
			dict.TryGetBool(isUnlockedKey, out _isUnlocked);
			dict.TryGetString(illustIDKey, out _illustID);
			dict.TryGetString(spriteKeyKey, out _spriteKey);
			dict.TryGetString(thumbnailSpriteKeyKey, out _thumbnailSpriteKey);
			dict.TryGetString(IllustSoundPlaypointKey, out _IllustSoundPlaypoint);
			dict.TryGetString(acquisitionTypeKey, out _acquisitionType);
			dict.TryGetString(openConditionEventFullNameKey, out _openConditionEventFullName);
			dict.TryGetString(captionKeyKey, out _captionKey);
			LoadFromSavedData(dataKey);
		}
		
		/// <summary>
		/// Passes each field's current value as the third argument. When LoadFromDict is the
		/// caller, that value is the one just taken from the dictionary.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_isUnlocked = GDEDataManager.GetBool(_key, isUnlockedKey, _isUnlocked);
			_illustID = GDEDataManager.GetString(_key, illustIDKey, _illustID);
			_spriteKey = GDEDataManager.GetString(_key, spriteKeyKey, _spriteKey);
			_thumbnailSpriteKey = GDEDataManager.GetString(_key, thumbnailSpriteKeyKey, _thumbnailSpriteKey);
			_IllustSoundPlaypoint = GDEDataManager.GetString(_key, IllustSoundPlaypointKey, _IllustSoundPlaypoint);
			_acquisitionType = GDEDataManager.GetString(_key, acquisitionTypeKey, _acquisitionType);
			_openConditionEventFullName = GDEDataManager.GetString(_key, openConditionEventFullNameKey, _openConditionEventFullName);
			_captionKey = GDEDataManager.GetString(_key, captionKeyKey, _captionKey);
		}
		
		/// <summary>
		/// The clone gets a fresh GUID key, and its setters write only values that differ from its
		/// starting false and null. For example, copying isUnlocked false and captionKey "abc"
		/// writes only captionKey for the clone.
		/// </summary>
		public GDEGame_IllustDataData ShallowClone()
		{
			var clone = new GDEGame_IllustDataData(Guid.NewGuid().ToString());
			
			clone.isUnlocked = this.isUnlocked;
			clone.illustID = this.illustID;
			clone.spriteKey = this.spriteKey;
			clone.thumbnailSpriteKey = this.thumbnailSpriteKey;
			clone.IllustSoundPlaypoint = this.IllustSoundPlaypoint;
			clone.acquisitionType = this.acquisitionType;
			clone.openConditionEventFullName = this.openConditionEventFullName;
			clone.captionKey = this.captionKey;
			return clone;
		}
		
		/// <summary>
		/// With only bool and string fields, there are no nested objects that would need copying
		/// beyond what ShallowClone already does.
		/// </summary>
		public GDEGame_IllustDataData DeepClone()
		{
			return ShallowClone();
		}
		
		/// <summary>
		/// Restores the stored default for isUnlocked, fetches the item's whole dictionary, and
		/// reads only that one entry back. The other fields keep their current values.
		/// </summary>
		public void Reset_isUnlocked()
		{
			GDEDataManager.ResetToDefault(_key, isUnlockedKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetBool(isUnlockedKey, out _isUnlocked);
		}
		
		public void Reset_illustID()
		{
			GDEDataManager.ResetToDefault(_key, illustIDKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(illustIDKey, out _illustID);
		}
		
		public void Reset_spriteKey()
		{
			GDEDataManager.ResetToDefault(_key, spriteKeyKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(spriteKeyKey, out _spriteKey);
		}
		
		public void Reset_thumbnailSpriteKey()
		{
			GDEDataManager.ResetToDefault(_key, thumbnailSpriteKeyKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(thumbnailSpriteKeyKey, out _thumbnailSpriteKey);
		}
		
		public void Reset_IllustSoundPlaypoint()
		{
			GDEDataManager.ResetToDefault(_key, IllustSoundPlaypointKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(IllustSoundPlaypointKey, out _IllustSoundPlaypoint);
		}
		
		public void Reset_acquisitionType()
		{
			GDEDataManager.ResetToDefault(_key, acquisitionTypeKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(acquisitionTypeKey, out _acquisitionType);
		}
		
		public void Reset_openConditionEventFullName()
		{
			GDEDataManager.ResetToDefault(_key, openConditionEventFullNameKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(openConditionEventFullNameKey, out _openConditionEventFullName);
		}
		
		public void Reset_captionKey()
		{
			GDEDataManager.ResetToDefault(_key, captionKeyKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(captionKeyKey, out _captionKey);
		}
		
		/// <summary>
		/// After all eight defaults are restored, the fetched dictionary goes through LoadFromDict.
		/// If that dictionary is null, LoadFromDict falls back to LoadFromSavedData.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, illustIDKey);
			GDEDataManager.ResetToDefault(_key, spriteKeyKey);
			GDEDataManager.ResetToDefault(_key, thumbnailSpriteKeyKey);
			GDEDataManager.ResetToDefault(_key, IllustSoundPlaypointKey);
			GDEDataManager.ResetToDefault(_key, isUnlockedKey);
			GDEDataManager.ResetToDefault(_key, acquisitionTypeKey);
			GDEDataManager.ResetToDefault(_key, openConditionEventFullNameKey);
			GDEDataManager.ResetToDefault(_key, captionKeyKey);
			
			Dictionary<string, object> vals;
			GDEDataManager.Get(_key, out vals);
			LoadFromDict(_key, vals);
		}
	}
}
