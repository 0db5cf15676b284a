/*
 * Keeps one loading-message record of two strings in step with GDEDataManager under its key.
 * Setters write changes through, loading reads a dictionary and then the stored values, and
 * SaveToDict builds a Game_LoadingMessage dictionary. The reset methods restore defaults in the
 * manager and then read them back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
	public class GDEGame_LoadingMessageData : IGDEData
	{
		private static string luaConditionKey = "luaCondition";
		private static string LoadingMessageKey = "LoadingMessage";
		
		private string _luaCondition;
		private string _LoadingMessage;
		
		public GDEGame_LoadingMessageData(string key)
			: base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		public string luaCondition
		{
			get
			{
				return _luaCondition;
			}
			set
			{
				// A change is written to the manager only when the new string differs from the
				// current one by value.
				if( _luaCondition != value )
				{
					_luaCondition = value;
					GDEDataManager.SetString(_key, luaConditionKey, _luaCondition);
				}
			}
		}
		
		public string LoadingMessage
		{
			get
			{
				return _LoadingMessage;
			}
			set
			{
				if( _LoadingMessage != value )
				{
					_LoadingMessage = value;
					GDEDataManager.SetString(_key, LoadingMessageKey, _LoadingMessage);
				}
			}
		}
		
		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> { { "_gdeSchema", "Game_LoadingMessage" } };
			dict.Merge(true, luaCondition.ToGDEDict(luaConditionKey));
			dict.Merge(true, LoadingMessage.ToGDEDict(LoadingMessageKey));
			return dict;
		}
		
		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}
		
		/// <summary>
		/// With a null dictionary, the fields are filled only from the stored values.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			
			if( dict == null )
			{
				LoadFromSavedData(dataKey);
				return;
			}
			dict.TryGetString(luaConditionKey, out _luaCondition);
			dict.TryGetString(LoadingMessageKey, out _LoadingMessage);
			LoadFromSavedData(dataKey);
		}
		
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_luaCondition = GDEDataManager.GetString(_key, luaConditionKey, _luaCondition);
			_LoadingMessage = GDEDataManager.GetString(_key, LoadingMessageKey, _LoadingMessage);
		}
		
		/// <summary>
		/// Both strings are copied through the setters onto a new GUID-keyed item, so each non-null
		/// value is written for the clone.
		/// </summary>
		public GDEGame_LoadingMessageData ShallowClone()
		{
			var clone = new GDEGame_LoadingMessageData(Guid.NewGuid().ToString());
			
			clone.luaCondition = this.luaCondition;
			clone.LoadingMessage = this.LoadingMessage;
			return clone;
		}
		
		public GDEGame_LoadingMessageData DeepClone()
		{
			return ShallowClone();
		}
		
		public void Reset_luaCondition()
		{
			GDEDataManager.ResetToDefault(_key, luaConditionKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(luaConditionKey, out _luaCondition);
		}
		
		public void Reset_LoadingMessage()
		{
			GDEDataManager.ResetToDefault(_key, LoadingMessageKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(LoadingMessageKey, out _LoadingMessage);
		}
		
		/// <summary>
		/// Resets both keys and then reloads through LoadFromDict, which falls back to the stored
		/// values when the fetched dictionary is null.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, luaConditionKey);
			GDEDataManager.ResetToDefault(_key, LoadingMessageKey);
			
			Dictionary<string, object> vals;
			GDEDataManager.Get(_key, out vals);
			LoadFromDict(_key, vals);
		}
	}
}
