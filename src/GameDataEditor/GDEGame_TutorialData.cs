/*
 * Holds a tutorial entry (a verified flag, a category, sprite keys and localized title and
 * description strings) as a keyed item registered with GDEDataManager when constructed. Setters
 * forward changed values to the manager under the item key. LoadFromDict and LoadFromSavedData
 * fill the backing fields, with the dictionary read first and the manager's getters read last.
 * SaveToDict produces a schema-tagged dictionary of all five fields. Each Reset method restores a
 * default in the manager and copies the restored value into its backing field, and ResetAll
 * restores every field before one reload.
 */
using System;
using System.Collections.Generic;


namespace GameDataEditor
{
	public class GDEGame_TutorialData : IGDEData
	{		
		/// <summary>
		/// Field names shared by every set, get, save and reset call in this class. Each must match
		/// the entries the item's dictionaries use.
		/// </summary>
		private static string isVerifiedKey				= "isVerified";
		private static string categoryKey				= "category";
		private static string spriteKeysKey				= "spriteKeys";
		private static string localizedTitleKey				= "localizedTitle";
		private static string localizedDescriptionKey				= "localizedDescription";
		
		
		/// <summary>
		/// The backing fields start as false and null until a load or a setter fills them.
		/// </summary>
		private bool _isVerified;
		private string _category;
		private string _spriteKeys;
		private string _localizedTitle;
		private string _localizedDescription;

		
		public GDEGame_TutorialData( string key ) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}		
		
		public bool isVerified
		{
			get
			{
				return _isVerified;
			}
			
			set
			{
				// The flag is written only when it flips. Setting isVerified to true on an item
				// already true makes no SetBool call.
				if( _isVerified != value )
				{
					_isVerified = value;
					GDEDataManager.SetBool( _key, isVerifiedKey, _isVerified );
				}
			}
		}
		
		public string category
		{
			get
			{
				return _category;
			}
			
			set
			{
				// String inequality compares contents, so reassigning an equal category does not
				// write again.
				if( _category != value )
				{
					_category = value;
					GDEDataManager.SetString( _key, categoryKey, _category );
				}
			}
		}
		
		public string spriteKeys
		{
			get
			{
				return _spriteKeys;
			}
			
			set
			{
				if( _spriteKeys != value )
				{
					_spriteKeys = value;
					GDEDataManager.SetString( _key, spriteKeysKey, _spriteKeys );
				}
			}
		}
		
		public string localizedTitle
		{
			get
			{
				return _localizedTitle;
			}
			
			set
			{
				if( _localizedTitle != value )
				{
					_localizedTitle = value;
					GDEDataManager.SetString( _key, localizedTitleKey, _localizedTitle );
				}
			}
		}
		
		public string localizedDescription
		{
			get
			{
				return _localizedDescription;
			}
			
			set
			{
				if( _localizedDescription != value )
				{
					_localizedDescription = value;
					GDEDataManager.SetString( _key, localizedDescriptionKey, _localizedDescription );
				}
			}
		}
		
		
		public override Dictionary<string, object> SaveToDict()
		{		
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add( "_gdeSchema", "Game_Tutorial" );			
			dict.Merge( true, 
				isVerified.ToGDEDict(isVerifiedKey),
				category.ToGDEDict(categoryKey),
				spriteKeys.ToGDEDict(spriteKeysKey),
				localizedTitle.ToGDEDict(localizedTitleKey),
				localizedDescription.ToGDEDict(localizedDescriptionKey)
			);			
			
			return dict;
		}
		
		public override void UpdateCustomItems(bool rebuildKeyList)
		{			
					
		}
	
		public override void LoadFromDict( string dataKey, Dictionary<string, object> dict )
		{
			_key = dataKey;
			
			// Without a dictionary, the current fields are handed to the manager's getters as
			// their third arguments.
			if( dict == null )
			{
				LoadFromSavedData(dataKey);
				return;
			}			
			
			dict.TryGetBool(isVerifiedKey, out _isVerified);
			dict.TryGetString(categoryKey, out _category);
			dict.TryGetString(spriteKeysKey, out _spriteKeys);
			dict.TryGetString(localizedTitleKey, out _localizedTitle);
			dict.TryGetString(localizedDescriptionKey, out _localizedDescription);
			// Reading the manager after the dictionary means its getters decide the final value,
			// with the dictionary values passed in as the third arguments.
			LoadFromSavedData(dataKey);
		}
		
		
		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;
			
			_isVerified = GDEDataManager.GetBool( _key, isVerifiedKey, _isVerified);
			_category = GDEDataManager.GetString( _key, categoryKey, _category);
			_spriteKeys = GDEDataManager.GetString( _key, spriteKeysKey, _spriteKeys);
			_localizedTitle = GDEDataManager.GetString( _key, localizedTitleKey, _localizedTitle);
			_localizedDescription = GDEDataManager.GetString( _key, localizedDescriptionKey, _localizedDescription);
		}

		public GDEGame_TutorialData ShallowClone()
		{
			// The clone gets its own GUID key and registers under it in the constructor before any
			// field is copied.
			var uniqueKey = Guid.NewGuid().ToString();
			
			var clone       = new GDEGame_TutorialData(uniqueKey);		
			// These assignments go through the clone's setters, so a false flag or a null string
			// matches the clone's initial value and is not written.
			clone.isVerified = this.isVerified;
			clone.category = this.category;
			clone.spriteKeys = this.spriteKeys;
			clone.localizedTitle = this.localizedTitle;
			clone.localizedDescription = this.localizedDescription;		
			return clone;
		}
		
		public GDEGame_TutorialData DeepClone()
		{
			// All fields are a bool or strings, so copying them one by one is already the full
			// copy.
			var cloned = ShallowClone();
			
			return cloned;
		}

		public void Reset_isVerified()
		{
			// The default is restored in the manager first, then the item's full dictionary is
			// fetched and only isVerified is read back, bypassing the setter.
			GDEDataManager.ResetToDefault( _key, isVerifiedKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetBool(isVerifiedKey, out _isVerified);
		}
		public void Reset_category()
		{
			GDEDataManager.ResetToDefault( _key, categoryKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetString(categoryKey, out _category);
		}
		public void Reset_spriteKeys()
		{
			// This follows the same reset-then-refetch pattern, and only spriteKeys is taken from
			// the fetched dictionary.
			GDEDataManager.ResetToDefault( _key, spriteKeysKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetString(spriteKeysKey, out _spriteKeys);
		}
		public void Reset_localizedTitle()
		{
			GDEDataManager.ResetToDefault( _key, localizedTitleKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetString(localizedTitleKey, out _localizedTitle);
		}
		public void Reset_localizedDescription()
		{
			GDEDataManager.ResetToDefault( _key, localizedDescriptionKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetString(localizedDescriptionKey, out _localizedDescription);
		}




		public void ResetAll()
		{
			
			// isVerified is reset last here, but all five keys are reset before the single Get, so
			// order among them does not change what is reloaded.
			GDEDataManager.ResetToDefault( _key, categoryKey);
			GDEDataManager.ResetToDefault( _key, spriteKeysKey);
			GDEDataManager.ResetToDefault( _key, localizedTitleKey);
			GDEDataManager.ResetToDefault( _key, localizedDescriptionKey);
			GDEDataManager.ResetToDefault( _key, isVerifiedKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			// One LoadFromDict call refreshes all five fields, and a null dictionary from Get
			// sends it to LoadFromSavedData instead.
			LoadFromDict(_key, restoredSchema);
		}
	}
}
