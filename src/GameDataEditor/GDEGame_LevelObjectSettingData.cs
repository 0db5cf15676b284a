/*
 * Keeps one level-object setting, two bools and three strings, mirrored in GDEDataManager under
 * this item's key. A setter pushes a changed value to the manager immediately. Loading reads a
 * dictionary and then the stored values, and saving builds a Game_LevelObjectSetting dictionary.
 * Reset methods restore defaults in the manager and then read the fields back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
	public class GDEGame_LevelObjectSettingData : IGDEData
	{
		private static string onlyOnceKey = "onlyOnce";
		private static string didActionKey = "didAction";
		private static string conditionKey = "condition";
		private static string actionKey = "action";
		private static string scriptKey = "script";
		
		/// <summary>
		/// These are written directly during loads and resets, so those paths never call the
		/// manager's Set methods.
		/// </summary>
		private bool _onlyOnce;
		private bool _didAction;
		private string _condition;
		private string _action;
		private string _script;
		
		public GDEGame_LevelObjectSettingData(string key)
			: base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}
		
		public bool onlyOnce
		{
			get
			{
				return _onlyOnce;
			}
			set
			{
				// The unchanged-value check means toggling onlyOnce from false to false causes no
				// SetBool call.
				if( _onlyOnce != value )
				{
					_onlyOnce = value;
					GDEDataManager.SetBool(_key, onlyOnceKey, _onlyOnce);
				}
			}
		}
		
		public bool didAction
		{
			get
			{
				return _didAction;
			}
			set
			{
				if( _didAction != value )
				{
					_didAction = value;
					GDEDataManager.SetBool(_key, didActionKey, _didAction);
				}
			}
		}
		
		public string condition
		{
			get
			{
				return _condition;
			}
			set
			{
				if( _condition != value )
				{
					_condition = value;
					GDEDataManager.SetString(_key, conditionKey, _condition);
				}
			}
		}
		
		public string action
		{
			get
			{
				return _action;
			}
			set
			{
				if( _action != value )
				{
					_action = value;
					GDEDataManager.SetString(_key, actionKey, _action);
				}
			}
		}
		
		public string script
		{
			get
			{
				return _script;
			}
			set
			{
				if( _script != value )
				{
					_script = value;
					GDEDataManager.SetString(_key, scriptKey, _script);
				}
			}
		}
		
		/// <summary>
		/// Bools and strings both go through ToGDEDict and are merged under their keys after the
		/// _gdeSchema entry.
		/// </summary>
		public override Dictionary<string, object> SaveToDict()
		{
			var dict = new Dictionary<string, object> { { "_gdeSchema", "Game_LevelObjectSetting" } };
			dict.Merge(true, onlyOnce.ToGDEDict(onlyOnceKey));
			dict.Merge(true, didAction.ToGDEDict(didActionKey));
			dict.Merge(true, condition.ToGDEDict(conditionKey));
			dict.Merge(true, action.ToGDEDict(actionKey));
			dict.Merge(true, script.ToGDEDict(scriptKey));
			return dict;
		}
		
		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}
		
		/// <summary>
		/// After any dictionary values are copied in, LoadFromSavedData runs, so data stored in
		/// GDEDataManager takes precedence.
		/// </summary>
		public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
		{
			_key = dataKey;
			
			if( dict == null )
			{
				LoadFromSavedData(dataKey);
				return;
			}
			dict.TryGetBool(onlyOnceKey, out _onlyOnce);
			dict.TryGetBool(didActionKey, out _didAction);
			dict.TryGetString(conditionKey, out _condition);
			dict.TryGetString(actionKey, out _action);
			dict.TryGetString(scriptKey, out _script);
			LoadFromSavedData(dataKey);
		}
		
		/// <summary>
		/// GetBool and GetString each receive the field's present value as the third argument.
		/// </summary>
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			_onlyOnce = GDEDataManager.GetBool(_key, onlyOnceKey, _onlyOnce);
			_didAction = GDEDataManager.GetBool(_key, didActionKey, _didAction);
			_condition = GDEDataManager.GetString(_key, conditionKey, _condition);
			_action = GDEDataManager.GetString(_key, actionKey, _action);
			_script = GDEDataManager.GetString(_key, scriptKey, _script);
		}
		
		/// <summary>
		/// The new GUID-keyed item starts with false and null. Copying onlyOnce true and didAction
		/// false therefore writes onlyOnce but not didAction.
		/// </summary>
		public GDEGame_LevelObjectSettingData ShallowClone()
		{
			var clone = new GDEGame_LevelObjectSettingData(Guid.NewGuid().ToString());
			
			clone.onlyOnce = this.onlyOnce;
			clone.didAction = this.didAction;
			clone.condition = this.condition;
			clone.action = this.action;
			clone.script = this.script;
			return clone;
		}
		
		public GDEGame_LevelObjectSettingData DeepClone()
		{
			return ShallowClone();
		}
		
		/// <summary>
		/// Restores the default in the manager first, so the dictionary fetched next already holds
		/// the reset value.
		/// </summary>
		public void Reset_onlyOnce()
		{
			GDEDataManager.ResetToDefault(_key, onlyOnceKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetBool(onlyOnceKey, out _onlyOnce);
		}
		
		public void Reset_didAction()
		{
			GDEDataManager.ResetToDefault(_key, didActionKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetBool(didActionKey, out _didAction);
		}
		
		public void Reset_condition()
		{
			GDEDataManager.ResetToDefault(_key, conditionKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(conditionKey, out _condition);
		}
		
		public void Reset_action()
		{
			GDEDataManager.ResetToDefault(_key, actionKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(actionKey, out _action);
		}
		
		public void Reset_script()
		{
			GDEDataManager.ResetToDefault(_key, scriptKey);
			Dictionary<string, object> tmp;
			GDEDataManager.Get(_key, out tmp);
			tmp.TryGetString(scriptKey, out _script);
		}
		
		/// <summary>
		/// Each of the five defaults is restored before a single fetch and reload through
		/// LoadFromDict.
		/// </summary>
		public void ResetAll()
		{
			GDEDataManager.ResetToDefault(_key, onlyOnceKey);
			GDEDataManager.ResetToDefault(_key, didActionKey);
			GDEDataManager.ResetToDefault(_key, conditionKey);
			GDEDataManager.ResetToDefault(_key, actionKey);
			GDEDataManager.ResetToDefault(_key, scriptKey);
			
			Dictionary<string, object> vals;
			GDEDataManager.Get(_key, out vals);
			LoadFromDict(_key, vals);
		}
	}
}
