/*
 * Holds one localized text entry as ten strings, one per language key, and keeps them in step with
 * GDEDataManager under this object's _key. The property setters write a changed value straight to
 * the manager. LoadFromDict, LoadFromSavedData and the Reset methods fill the backing fields
 * directly, so they send nothing back. Loading reads any given dictionary first and then always
 * calls LoadFromSavedData, which hands each current field value to GetString. SaveToDict builds a
 * schema-tagged dictionary from the properties, and cloning registers a new item under a fresh
 * GUID key.
 */
using System;
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDEGame_LocalizedTextData : IGDEData
	{
		/// <summary>
		/// These are the field names used in GDEDataManager and in dictionaries. The setters,
		/// SaveToDict, both load methods and the Reset methods all share the same constant, so
		/// renaming one moves where that language is both stored and read.
		/// </summary>
		private static string koKey = "ko";
		private static string enKey = "en";
		private static string ruKey = "ru";
		private static string deKey = "de";
		private static string frKey = "fr";
		private static string esKey = "es";
		private static string itKey = "it";
		private static string jaKey = "ja";
		private static string zhchsKey = "zhchs";
		private static string zhchtKey = "zhcht";
		/// <summary>
		/// Assigning these backing fields directly, as the load and reset code does, changes only
		/// this object and writes nothing to GDEDataManager.
		/// </summary>
		private string _ko;
		private string _en;
		private string _ru;
		private string _de;
		private string _fr;
		private string _es;
		private string _it;
		private string _ja;
		private string _zhchs;
		private string _zhcht;

		public GDEGame_LocalizedTextData( string key ) : base( key )
		{
			// Every construction, each clone included, registers the given key under this type's
			// schema name.
			GDEDataManager.RegisterItem( this.SchemaName(), key );
		}

		// Attribute
		public string ko {
			get { 
				return _ko;
			} 
			set {
				// String != compares contents, so assigning an equal string, or null over null,
				// skips SetString entirely. A new value is stored in the field first and then
				// written under _key and koKey. The other nine setters follow the same pattern.
				if (_ko != value) {
					_ko = value;
					GDEDataManager.SetString( _key, koKey, _ko );
				}
			} 
		} 
		// Attribute
		public string en {
			get { 
				return _en;
			} 
			set {
				if (_en != value) {
					_en = value;
					GDEDataManager.SetString( _key, enKey, _en );
				}
			} 
		} 
		// Attribute
		public string ru {
			get { 
				return _ru;
			} 
			set {
				if (_ru != value) {
					_ru = value;
					GDEDataManager.SetString( _key, ruKey, _ru );
				}
			} 
		} 
		// Attribute
		public string de {
			get { 
				return _de;
			} 
			set {
				if (_de != value) {
					_de = value;
					GDEDataManager.SetString( _key, deKey, _de );
				}
			} 
		} 
		// Attribute
		public string fr {
			get { 
				return _fr;
			} 
			set {
				if (_fr != value) {
					_fr = value;
					GDEDataManager.SetString( _key, frKey, _fr );
				}
			} 
		} 
		// Attribute
		public string es {
			get { 
				return _es;
			} 
			set {
				if (_es != value) {
					_es = value;
					GDEDataManager.SetString( _key, esKey, _es );
				}
			} 
		} 
		// Attribute
		public string it {
			get { 
				return _it;
			} 
			set {
				if (_it != value) {
					_it = value;
					GDEDataManager.SetString( _key, itKey, _it );
				}
			} 
		} 
		// Attribute
		public string ja {
			get { 
				return _ja;
			} 
			set {
				if (_ja != value) {
					_ja = value;
					GDEDataManager.SetString( _key, jaKey, _ja );
				}
			} 
		} 
		// Attribute
		public string zhchs {
			get { 
				return _zhchs;
			} 
			set {
				if (_zhchs != value) {
					_zhchs = value;
					GDEDataManager.SetString( _key, zhchsKey, _zhchs );
				}
			} 
		} 
		// Attribute
		public string zhcht {
			get { 
				return _zhcht;
			} 
			set {
				if (_zhcht != value) {
					_zhcht = value;
					GDEDataManager.SetString( _key, zhchtKey, _zhcht );
				}
			} 
		} 

		/// <summary>
		/// The values come from the public getters, so the result reflects the current fields
		/// rather than anything read from GDEDataManager. Each language contributes whatever
		/// ToGDEDict produces for its key.
		/// </summary>
		public override Dictionary<string, object> SaveToDict()
		{		
			Dictionary<string,object> data = new Dictionary<string, object>();
			data["_gdeSchema"] = "Game_LocalizedText";
			
			// Attribute
			data.Merge(true, ko.ToGDEDict(koKey)); // string
			
			// Attribute
			data.Merge(true, en.ToGDEDict(enKey)); // string
			
			// Attribute
			data.Merge(true, ru.ToGDEDict(ruKey)); // string
			
			// Attribute
			data.Merge(true, de.ToGDEDict(deKey)); // string
			
			// Attribute
			data.Merge(true, fr.ToGDEDict(frKey)); // string
			
			// Attribute
			data.Merge(true, es.ToGDEDict(esKey)); // string
			
			// Attribute
			data.Merge(true, it.ToGDEDict(itKey)); // string
			
			// Attribute
			data.Merge(true, ja.ToGDEDict(jaKey)); // string
			
			// Attribute
			data.Merge(true, zhchs.ToGDEDict(zhchsKey)); // string
			
			// Attribute
			data.Merge(true, zhcht.ToGDEDict(zhchtKey)); // string
			return data;
		}
		
		/// <summary>
		/// This method is empty for this type, so the rebuildKeyList flag has no effect.
		/// </summary>
		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}

		public override void LoadFromDict(string dataKey, Dictionary<string,object> dict)
		{
			// _key is set first because LoadFromSavedData and any later setter or Reset call use
			// it.
			_key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
			}
			else
			{
				// Attribute - string
				dict.TryGetString(koKey, out _ko );
		
				// Attribute - string
				dict.TryGetString(enKey, out _en );
		
				// Attribute - string
				dict.TryGetString(ruKey, out _ru );
		
				// Attribute - string
				dict.TryGetString(deKey, out _de );
		
				// Attribute - string
				dict.TryGetString(frKey, out _fr );
		
				// Attribute - string
				dict.TryGetString(esKey, out _es );
		
				// Attribute - string
				dict.TryGetString(itKey, out _it );
		
				// Attribute - string
				dict.TryGetString(jaKey, out _ja );
		
				// Attribute - string
				dict.TryGetString(zhchsKey, out _zhchs );
		
				// Attribute - string
				dict.TryGetString(zhchtKey, out _zhcht );
				// This runs after the dict reads, so the values just taken from dict are what
				// LoadFromSavedData passes as the third argument of each GetString call. Reversing
				// the order would pass the older field values instead.
				LoadFromSavedData(dataKey);
			}
		}
		
		/// <summary>
		/// Re-reads all ten strings under dataKey, handing each field's current value to GetString.
		/// For example, after LoadFromDict has read ko from dict, that string is what GetString
		/// receives for koKey.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			
			// Attribute - string
			_ko = GDEDataManager.GetString(_key, koKey, _ko);
	
			// Attribute - string
			_en = GDEDataManager.GetString(_key, enKey, _en);
	
			// Attribute - string
			_ru = GDEDataManager.GetString(_key, ruKey, _ru);
	
			// Attribute - string
			_de = GDEDataManager.GetString(_key, deKey, _de);
	
			// Attribute - string
			_fr = GDEDataManager.GetString(_key, frKey, _fr);
	
			// Attribute - string
			_es = GDEDataManager.GetString(_key, esKey, _es);
	
			// Attribute - string
			_it = GDEDataManager.GetString(_key, itKey, _it);
	
			// Attribute - string
			_ja = GDEDataManager.GetString(_key, jaKey, _ja);
	
			// Attribute - string
			_zhchs = GDEDataManager.GetString(_key, zhchsKey, _zhchs);
	
			// Attribute - string
			_zhcht = GDEDataManager.GetString(_key, zhchtKey, _zhcht);
		}


#region cloning

		public GDEGame_LocalizedTextData ShallowClone()
		{
			// A new GUID string key keeps the copy from sharing the source's key. The initializer
			// goes through the setters, so each value that differs from the new object's null
			// field is also written to the manager under the new key. A null source value causes
			// no write.
			return new GDEGame_LocalizedTextData( System.Guid.NewGuid().ToString() )
			{
				ko = ko,
				en = en,
				ru = ru,
				de = de,
				fr = fr,
				es = es,
				it = it,
				ja = ja,
				zhchs = zhchs,
				zhcht = zhcht,
			};
		}
		/// <summary>
		/// This is identical to ShallowClone, because strings are immutable and sharing their
		/// references already gives an independent copy.
		/// </summary>
		public GDEGame_LocalizedTextData DeepClone()
		{
			return this.ShallowClone();
		}
#endregion

#region reset
		public void Reset_ko()
		{
			// Resets koKey in the manager, fetches the item's dictionary by _key, and reads ko
			// straight into the backing field. Bypassing the setter keeps the reset value from
			// being written back. The other Reset_ methods repeat this for their own key.
			GDEDataManager.ResetToDefault( _key, koKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetString(koKey, out _ko );
		}
		public void Reset_en()
		{
			GDEDataManager.ResetToDefault( _key, enKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetString(enKey, out _en );
		}
		public void Reset_ru()
		{
			GDEDataManager.ResetToDefault( _key, ruKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetString(ruKey, out _ru );
		}
		public void Reset_de()
		{
			GDEDataManager.ResetToDefault( _key, deKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetString(deKey, out _de );
		}
		public void Reset_fr()
		{
			GDEDataManager.ResetToDefault( _key, frKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetString(frKey, out _fr );
		}
		public void Reset_es()
		{
			GDEDataManager.ResetToDefault( _key, esKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetString(esKey, out _es );
		}
		public void Reset_it()
		{
			GDEDataManager.ResetToDefault( _key, itKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetString(itKey, out _it );
		}
		public void Reset_ja()
		{
			GDEDataManager.ResetToDefault( _key, jaKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetString(jaKey, out _ja );
		}
		public void Reset_zhchs()
		{
			GDEDataManager.ResetToDefault( _key, zhchsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetString(zhchsKey, out _zhchs );
		}
		public void Reset_zhcht()
		{
			GDEDataManager.ResetToDefault( _key, zhchtKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetString(zhchtKey, out _zhcht );
		}
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault( _key, koKey );
			GDEDataManager.ResetToDefault( _key, enKey );
			GDEDataManager.ResetToDefault( _key, ruKey );
			GDEDataManager.ResetToDefault( _key, deKey );
			GDEDataManager.ResetToDefault( _key, frKey );
			GDEDataManager.ResetToDefault( _key, esKey );
			GDEDataManager.ResetToDefault( _key, itKey );
			GDEDataManager.ResetToDefault( _key, jaKey );
			GDEDataManager.ResetToDefault( _key, zhchsKey );
			GDEDataManager.ResetToDefault( _key, zhchtKey );
			// All ten keys are reset before anything is read. LoadFromDict then takes the dict
			// values and re-reads every field through LoadFromSavedData, or uses LoadFromSavedData
			// alone if Get yields a null dict.
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			LoadFromDict( _key, dict );
		}
#endregion

	}
}
