/*
 * Holds ten string lists, one per language key, for one item tracked by GDEDataManager under _key.
 * The lists are public fields with no setters. Reassigning or editing them stores nothing until
 * the matching Set_ method writes that list to the manager. Loading reads any given dictionary
 * into the fields and then always runs LoadFromSavedData. The Reset methods restore a default in
 * the manager and read it back, and cloning copies each list and stores it under a fresh GUID key.
 */
using System;
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDEGame_LocalizedTextListData : IGDEData
	{
		/// <summary>
		/// These are the field names used both in GDEDataManager and in dictionaries. Set_,
		/// SaveToDict, both load methods and the Reset methods all share the same constant, so
		/// renaming one changes where that list is stored and read.
		/// </summary>
		private static string koKey = "ko";
		private static string jaKey = "ja";
		private static string enKey = "en";
		private static string zhchsKey = "zhchs";
		private static string zhchtKey = "zhcht";
		private static string deKey = "de";
		private static string frKey = "fr";
		private static string esKey = "es";
		private static string itKey = "it";
		private static string ruKey = "ru";
		/// <summary>
		/// These lists are public and mutable, and edits stay local until the matching Set_ call.
		/// LoadFromDict, LoadFromSavedData and the Reset methods replace these references outright,
		/// so a list held elsewhere stops being the one this object uses.
		/// </summary>
		public List<string> ko; // StringList
		public List<string> ja; // StringList
		public List<string> en; // StringList
		public List<string> zhchs; // StringList
		public List<string> zhcht; // StringList
		public List<string> de; // StringList
		public List<string> fr; // StringList
		public List<string> es; // StringList
		public List<string> it; // StringList
		public List<string> ru; // StringList

		public GDEGame_LocalizedTextListData( string key ) : base( key )
		{
			// Every construction, each clone included, registers the given key under this type's
			// schema name.
			GDEDataManager.RegisterItem( this.SchemaName(), key );
		}

		// StringList methods
		public void Set_ko()
		{
			// Writes the whole ko list as it stands now under _key, so call it after each change
			// that should be stored. The other Set_ methods do the same for their own lists.
			GDEDataManager.SetStringList(_key, koKey, ko);
		}
		// StringList methods
		public void Set_ja()
		{
			GDEDataManager.SetStringList(_key, jaKey, ja);
		}
		// StringList methods
		public void Set_en()
		{
			GDEDataManager.SetStringList(_key, enKey, en);
		}
		// StringList methods
		public void Set_zhchs()
		{
			GDEDataManager.SetStringList(_key, zhchsKey, zhchs);
		}
		// StringList methods
		public void Set_zhcht()
		{
			GDEDataManager.SetStringList(_key, zhchtKey, zhcht);
		}
		// StringList methods
		public void Set_de()
		{
			GDEDataManager.SetStringList(_key, deKey, de);
		}
		// StringList methods
		public void Set_fr()
		{
			GDEDataManager.SetStringList(_key, frKey, fr);
		}
		// StringList methods
		public void Set_es()
		{
			GDEDataManager.SetStringList(_key, esKey, es);
		}
		// StringList methods
		public void Set_it()
		{
			GDEDataManager.SetStringList(_key, itKey, it);
		}
		// StringList methods
		public void Set_ru()
		{
			GDEDataManager.SetStringList(_key, ruKey, ru);
		}
		/// <summary>
		/// The result is built from the current list fields, not from the manager. Each language
		/// contributes whatever ToGDEDict produces for its key under the _gdeSchema tag.
		/// </summary>
		public override Dictionary<string, object> SaveToDict()
		{		
			Dictionary<string,object> data = new Dictionary<string, object>();
			data["_gdeSchema"] = "Game_LocalizedTextList";
			
			// StringList
			data.Merge(true, ko.ToGDEDict(koKey)); // string
			
			// StringList
			data.Merge(true, ja.ToGDEDict(jaKey)); // string
			
			// StringList
			data.Merge(true, en.ToGDEDict(enKey)); // string
			
			// StringList
			data.Merge(true, zhchs.ToGDEDict(zhchsKey)); // string
			
			// StringList
			data.Merge(true, zhcht.ToGDEDict(zhchtKey)); // string
			
			// StringList
			data.Merge(true, de.ToGDEDict(deKey)); // string
			
			// StringList
			data.Merge(true, fr.ToGDEDict(frKey)); // string
			
			// StringList
			data.Merge(true, es.ToGDEDict(esKey)); // string
			
			// StringList
			data.Merge(true, it.ToGDEDict(itKey)); // string
			
			// StringList
			data.Merge(true, ru.ToGDEDict(ruKey)); // string
			return data;
		}
		
		/// <summary>
		/// This method is empty for this type, so rebuildKeyList has no effect.
		/// </summary>
		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}

		public override void LoadFromDict(string dataKey, Dictionary<string,object> dict)
		{
			// _key is set first because LoadFromSavedData, Set_ and the Reset methods all use it.
			_key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
			}
			else
			{
				// StringList
				dict.TryGetStringList(koKey, out ko );
		
				// StringList
				dict.TryGetStringList(jaKey, out ja );
		
				// StringList
				dict.TryGetStringList(enKey, out en );
		
				// StringList
				dict.TryGetStringList(zhchsKey, out zhchs );
		
				// StringList
				dict.TryGetStringList(zhchtKey, out zhcht );
		
				// StringList
				dict.TryGetStringList(deKey, out de );
		
				// StringList
				dict.TryGetStringList(frKey, out fr );
		
				// StringList
				dict.TryGetStringList(esKey, out es );
		
				// StringList
				dict.TryGetStringList(itKey, out it );
		
				// StringList
				dict.TryGetStringList(ruKey, out ru );
				// This runs after the dict reads, so the lists just taken from dict are what each
				// GetStringList call receives as its third argument. Swapping the order would pass
				// the older lists.
				LoadFromSavedData(dataKey);
			}
		}
		
		/// <summary>
		/// Replaces each list reference with what GetStringList returns for dataKey, passing the
		/// current list as the third argument.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			
			// StringList
			ko = GDEDataManager.GetStringList( _key, koKey, this.ko );

			// StringList
			ja = GDEDataManager.GetStringList( _key, jaKey, this.ja );

			// StringList
			en = GDEDataManager.GetStringList( _key, enKey, this.en );

			// StringList
			zhchs = GDEDataManager.GetStringList( _key, zhchsKey, this.zhchs );

			// StringList
			zhcht = GDEDataManager.GetStringList( _key, zhchtKey, this.zhcht );

			// StringList
			de = GDEDataManager.GetStringList( _key, deKey, this.de );

			// StringList
			fr = GDEDataManager.GetStringList( _key, frKey, this.fr );

			// StringList
			es = GDEDataManager.GetStringList( _key, esKey, this.es );

			// StringList
			it = GDEDataManager.GetStringList( _key, itKey, this.it );

			// StringList
			ru = GDEDataManager.GetStringList( _key, ruKey, this.ru );
		}


#region cloning

		public GDEGame_LocalizedTextListData ShallowClone()
		{
			// Each list is copied into a new List<string> before it goes into the clone, so later
			// edits to either object's lists do not reach the other. Set_ then writes each copy
			// under the clone's GUID key. A null list makes the List<string> constructor throw
			// ArgumentNullException, so all ten lists must be non-null before cloning.
			GDEGame_LocalizedTextListData clonedData = new GDEGame_LocalizedTextListData( System.Guid.NewGuid().ToString() );
			clonedData.ko = new List<string>(ko);
			clonedData.Set_ko();
			clonedData.ja = new List<string>(ja);
			clonedData.Set_ja();
			clonedData.en = new List<string>(en);
			clonedData.Set_en();
			clonedData.zhchs = new List<string>(zhchs);
			clonedData.Set_zhchs();
			clonedData.zhcht = new List<string>(zhcht);
			clonedData.Set_zhcht();
			clonedData.de = new List<string>(de);
			clonedData.Set_de();
			clonedData.fr = new List<string>(fr);
			clonedData.Set_fr();
			clonedData.es = new List<string>(es);
			clonedData.Set_es();
			clonedData.it = new List<string>(it);
			clonedData.Set_it();
			clonedData.ru = new List<string>(ru);
			clonedData.Set_ru();
			return clonedData;
		}
		public GDEGame_LocalizedTextListData DeepClone()
		{
			// ShallowClone already gives each list its own copy. Only the string elements are
			// shared, and strings are immutable.
			return this.ShallowClone();
		}
#endregion

#region reset

		public void Reset_ko()
		{
			// Resets koKey in the manager, fetches the item's dictionary by _key, and replaces ko
			// with the list read from it. Nothing is written back. The other Reset_ methods repeat
			// this for their own key.
			GDEDataManager.ResetToDefault( _key, koKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetStringList(koKey, out ko );
		}
		public void Reset_ja()
		{
			GDEDataManager.ResetToDefault( _key, jaKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetStringList(jaKey, out ja );
		}
		public void Reset_en()
		{
			GDEDataManager.ResetToDefault( _key, enKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetStringList(enKey, out en );
		}
		public void Reset_zhchs()
		{
			GDEDataManager.ResetToDefault( _key, zhchsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetStringList(zhchsKey, out zhchs );
		}
		public void Reset_zhcht()
		{
			GDEDataManager.ResetToDefault( _key, zhchtKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetStringList(zhchtKey, out zhcht );
		}
		public void Reset_de()
		{
			GDEDataManager.ResetToDefault( _key, deKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetStringList(deKey, out de );
		}
		public void Reset_fr()
		{
			GDEDataManager.ResetToDefault( _key, frKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetStringList(frKey, out fr );
		}
		public void Reset_es()
		{
			GDEDataManager.ResetToDefault( _key, esKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetStringList(esKey, out es );
		}
		public void Reset_it()
		{
			GDEDataManager.ResetToDefault( _key, itKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetStringList(itKey, out it );
		}
		public void Reset_ru()
		{
			GDEDataManager.ResetToDefault( _key, ruKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetStringList(ruKey, out ru );
		}
		public void ResetAll()
		{
			// All ten keys are reset before anything is read back. LoadFromDict then reloads every
			// list, or calls LoadFromSavedData alone if Get yields a null dict.
			GDEDataManager.ResetToDefault( _key, koKey );
			GDEDataManager.ResetToDefault( _key, jaKey );
			GDEDataManager.ResetToDefault( _key, enKey );
			GDEDataManager.ResetToDefault( _key, zhchsKey );
			GDEDataManager.ResetToDefault( _key, zhchtKey );
			GDEDataManager.ResetToDefault( _key, deKey );
			GDEDataManager.ResetToDefault( _key, frKey );
			GDEDataManager.ResetToDefault( _key, esKey );
			GDEDataManager.ResetToDefault( _key, itKey );
			GDEDataManager.ResetToDefault( _key, ruKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			LoadFromDict( _key, dict );
		}
#endregion

	}
}
