/*
 * Holds a timing record (float duration and cooltime plus id, category and lastDate strings) as a
 * keyed item registered with GDEDataManager on construction. Setters push changed values to the
 * manager with SetFloat or SetString. LoadFromDict fills the backing fields from a dictionary and
 * then passes each value to the manager's getters, whose results the fields keep. SaveToDict emits
 * a schema-tagged dictionary of the five fields. The Reset methods restore defaults in the manager
 * and read them back into the backing fields.
 */
using System;
using System.Collections.Generic;


namespace GameDataEditor
{
	public class GDEGame_TimeInfoData : IGDEData
	{		
		/// <summary>
		/// Key strings used both as dictionary keys and as field names in GDEDataManager calls.
		/// </summary>
		private static string durationKey				= "duration";
		private static string cooltimeKey				= "cooltime";
		private static string idKey				= "id";
		private static string categoryKey				= "category";
		private static string lastDateKey				= "lastDate";
		
		
		private float _duration;
		private float _cooltime;
		private string _id;
		private string _category;
		private string _lastDate;

		
		public GDEGame_TimeInfoData( string key ) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}		
		
		public float duration
		{
			get
			{
				return _duration;
			}
			
			set
			{
				// This is a plain float comparison: setting 1.5 over 1.5 skips SetFloat, but NaN
				// never equals itself, so assigning NaN always calls SetFloat.
				if( _duration != value )
				{
					_duration = value;
					GDEDataManager.SetFloat( _key, durationKey, _duration );
				}
			}
		}
		
		public float cooltime
		{
			get
			{
				return _cooltime;
			}
			
			set
			{
				if( _cooltime != value )
				{
					_cooltime = value;
					GDEDataManager.SetFloat( _key, cooltimeKey, _cooltime );
				}
			}
		}
		
		public string id
		{
			get
			{
				return _id;
			}
			
			set
			{
				if( _id != value )
				{
					_id = value;
					GDEDataManager.SetString( _key, idKey, _id );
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
				if( _category != value )
				{
					_category = value;
					GDEDataManager.SetString( _key, categoryKey, _category );
				}
			}
		}
		
		public string lastDate
		{
			get
			{
				return _lastDate;
			}
			
			set
			{
				if( _lastDate != value )
				{
					_lastDate = value;
					GDEDataManager.SetString( _key, lastDateKey, _lastDate );
				}
			}
		}
		
		
		public override Dictionary<string, object> SaveToDict()
		{		
			Dictionary<string, object> dict = new Dictionary<string, object>();
			// The schema name goes under _gdeSchema, and Merge then adds the per-field entries
			// built by ToGDEDict.
			dict.Add( "_gdeSchema", "Game_TimeInfo" );			
			dict.Merge( true, 
				duration.ToGDEDict(durationKey),
				cooltime.ToGDEDict(cooltimeKey),
				id.ToGDEDict(idKey),
				category.ToGDEDict(categoryKey),
				lastDate.ToGDEDict(lastDateKey)
			);			
			
			return dict;
		}
		
		public override void UpdateCustomItems(bool rebuildKeyList)
		{			
					
		}
	
		public override void LoadFromDict( string dataKey, Dictionary<string, object> dict )
		{
			_key = dataKey;
			
			// A null dictionary means only the manager's values are read, with the current fields
			// as the third arguments.
			if( dict == null )
			{
				LoadFromSavedData(dataKey);
				return;
			}			
			
			dict.TryGetFloat(durationKey, out _duration);
			dict.TryGetFloat(cooltimeKey, out _cooltime);
			dict.TryGetString(idKey, out _id);
			dict.TryGetString(categoryKey, out _category);
			dict.TryGetString(lastDateKey, out _lastDate);
			// This comes after the five dictionary reads, so the values taken from the dictionary
			// are what the manager's getters receive as their third arguments.
			LoadFromSavedData(dataKey);
		}
		
		
		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;
			
			_duration = GDEDataManager.GetFloat( _key, durationKey, _duration);
			_cooltime = GDEDataManager.GetFloat( _key, cooltimeKey, _cooltime);
			_id = GDEDataManager.GetString( _key, idKey, _id);
			_category = GDEDataManager.GetString( _key, categoryKey, _category);
			_lastDate = GDEDataManager.GetString( _key, lastDateKey, _lastDate);
		}

		public GDEGame_TimeInfoData ShallowClone()
		{
			// A new GUID key keeps the clone separate from this item in the manager.
			var uniqueKey = Guid.NewGuid().ToString();
			
			var clone       = new GDEGame_TimeInfoData(uniqueKey);		
			// These assignments use the clone's setters, so only values that differ from the
			// clone's initial ones, such as a duration of 2.5 rather than 0, cause a Set call.
			clone.duration = this.duration;
			clone.cooltime = this.cooltime;
			clone.id = this.id;
			clone.category = this.category;
			clone.lastDate = this.lastDate;		
			return clone;
		}
		
		public GDEGame_TimeInfoData DeepClone()
		{
			// Every field is a float or a string, so the shallow copy already covers the whole
			// state.
			var cloned = ShallowClone();
			
			return cloned;
		}

		public void Reset_duration()
		{
			// The default is restored in the manager, the full item dictionary is fetched, and
			// only duration is copied back into its backing field.
			GDEDataManager.ResetToDefault( _key, durationKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetFloat(durationKey, out _duration);
		}
		public void Reset_cooltime()
		{
			GDEDataManager.ResetToDefault( _key, cooltimeKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetFloat(cooltimeKey, out _cooltime);
		}
		public void Reset_id()
		{
			GDEDataManager.ResetToDefault( _key, idKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetString(idKey, out _id);
		}
		public void Reset_category()
		{
			GDEDataManager.ResetToDefault( _key, categoryKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetString(categoryKey, out _category);
		}
		public void Reset_lastDate()
		{
			GDEDataManager.ResetToDefault( _key, lastDateKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetString(lastDateKey, out _lastDate);
		}




		public void ResetAll()
		{
			
			// The reset order here differs from the field order, but all five keys are reset
			// before the one Get, so the reload sees every restored value.
			GDEDataManager.ResetToDefault( _key, idKey);
			GDEDataManager.ResetToDefault( _key, categoryKey);
			GDEDataManager.ResetToDefault( _key, lastDateKey);
			GDEDataManager.ResetToDefault( _key, durationKey);
			GDEDataManager.ResetToDefault( _key, cooltimeKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			// If Get returns a null dictionary, LoadFromDict falls back to reading the manager's
			// values directly.
			LoadFromDict(_key, restoredSchema);
		}
	}
}
