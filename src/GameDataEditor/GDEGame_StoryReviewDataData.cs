/*
 * Holds a story review entry (an integer chapter and a quest name) as a keyed item registered with
 * GDEDataManager when it is built. Setters forward changed values to the manager, and the load
 * methods fill the backing fields from a dictionary and then from the manager. Reset methods
 * restore defaults through the manager and read them back.
 */
using System;
using System.Collections.Generic;


namespace GameDataEditor
{
	public class GDEGame_StoryReviewDataData : IGDEData
	{		
		private static string chapterKey				= "chapter";
		private static string questMainNameKey				= "questMainName";
		
		
		private int _chapter;
		private string _questMainName;

		
		public GDEGame_StoryReviewDataData( string key ) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}		
		
		public int chapter
		{
			get
			{
				return _chapter;
			}
			
			set
			{
				// Ints compare by value, so assigning the same chapter twice makes no second
				// SetInt call.
				if( _chapter != value )
				{
					_chapter = value;
					GDEDataManager.SetInt( _key, chapterKey, _chapter );
				}
			}
		}
		
		public string questMainName
		{
			get
			{
				return _questMainName;
			}
			
			set
			{
				// String != compares contents, so an equal but separate string instance does not
				// trigger SetString.
				if( _questMainName != value )
				{
					_questMainName = value;
					GDEDataManager.SetString( _key, questMainNameKey, _questMainName );
				}
			}
		}
		
		
		public override Dictionary<string, object> SaveToDict()
		{		
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add( "_gdeSchema", "Game_StoryReviewData" );			
			dict.Merge( true, 
				chapter.ToGDEDict(chapterKey),
				questMainName.ToGDEDict(questMainNameKey)
			);			
			
			return dict;
		}
		
		public override void UpdateCustomItems(bool rebuildKeyList)
		{			
					
		}
	
		public override void LoadFromDict( string dataKey, Dictionary<string, object> dict )
		{
			_key = dataKey;
			
			// With no dictionary, the fields keep their current values, which are passed to the
			// manager's getters as the third arguments.
			if( dict == null )
			{
				LoadFromSavedData(dataKey);
				return;
			}			
			
			dict.TryGetInt(chapterKey, out _chapter);
			dict.TryGetString(questMainNameKey, out _questMainName);
			// The manager is read last, so its results replace the values taken from the
			// dictionary.
			LoadFromSavedData(dataKey);
		}
		
		
		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;
			
			_chapter = GDEDataManager.GetInt( _key, chapterKey, _chapter);
			_questMainName = GDEDataManager.GetString( _key, questMainNameKey, _questMainName);
		}

		public GDEGame_StoryReviewDataData ShallowClone()
		{
			// Each clone gets a new GUID key, so writes made through its setters land under that
			// key rather than the source's.
			var uniqueKey = Guid.NewGuid().ToString();
			
			var clone       = new GDEGame_StoryReviewDataData(uniqueKey);		
			clone.chapter = this.chapter;
			clone.questMainName = this.questMainName;		
			return clone;
		}
		
		public GDEGame_StoryReviewDataData DeepClone()
		{
			var cloned = ShallowClone();
			
			return cloned;
		}

		public void Reset_chapter()
		{
			GDEDataManager.ResetToDefault( _key, chapterKey);
			Dictionary<string, object> restoredSchema;
			// The item's dictionary is re-fetched after the reset so the backing field matches the
			// restored value without going through the setter.
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetInt(chapterKey, out _chapter);
		}
		public void Reset_questMainName()
		{
			GDEDataManager.ResetToDefault( _key, questMainNameKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetString(questMainNameKey, out _questMainName);
		}




		public void ResetAll()
		{
			
			GDEDataManager.ResetToDefault( _key, chapterKey);
			GDEDataManager.ResetToDefault( _key, questMainNameKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			// Both keys are reset before the single Get, so one LoadFromDict pass reloads both
			// fields.
			LoadFromDict(_key, restoredSchema);
		}
	}
}
