/*
 * Holds one store product record (an integer crown amount and two string product IDs) as an item
 * identified by a string key, which the constructor registers with GDEDataManager. Property
 * setters send changed values to GDEDataManager under that key. LoadFromDict reads a dictionary
 * first and then the manager's stored values, while LoadFromSavedData reads only the latter.
 * SaveToDict builds a dictionary tagged with the schema name. The Reset methods restore defaults
 * in the manager, fetch the item's dictionary back and copy the restored values into the backing
 * fields.
 */
using System;
using System.Collections.Generic;


namespace GameDataEditor
{
	public class GDEGame_StoreProductData : IGDEData
	{		
		/// <summary>
		/// These field names are shared by the setters, SaveToDict, LoadFromDict and the Reset
		/// methods, so renaming one changes where that value is stored and looked up.
		/// </summary>
		private static string crownAmountKey				= "crownAmount";
		private static string storeProductIDKey				= "storeProductID";
		private static string originStoreProductIDKey				= "originStoreProductID";
		
		
		private int _crownAmount;
		private string _storeProductID;
		private string _originStoreProductID;

		
		public GDEGame_StoreProductData( string key ) : base(key)
		{
			GDEDataManager.RegisterItem(this.SchemaName(), key);
		}		
		
		public int crownAmount
		{
			get
			{
				return _crownAmount;
			}
			
			set
			{
				// The value is written through only on change: setting crownAmount to 5 when it
				// already holds 5 makes no SetInt call.
				if( _crownAmount != value )
				{
					_crownAmount = value;
					GDEDataManager.SetInt( _key, crownAmountKey, _crownAmount );
				}
			}
		}
		
		public string storeProductID
		{
			get
			{
				return _storeProductID;
			}
			
			set
			{
				if( _storeProductID != value )
				{
					_storeProductID = value;
					GDEDataManager.SetString( _key, storeProductIDKey, _storeProductID );
				}
			}
		}

		public string originStoreProductID
		{
			get
			{
				return _originStoreProductID;
			}

			set
			{
				if( _originStoreProductID != value )
				{
					_originStoreProductID = value;
					GDEDataManager.SetString( _key, originStoreProductIDKey, _originStoreProductID );
				}
			}
		}
		
		
		public override Dictionary<string, object> SaveToDict()
		{		
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict.Add( "_gdeSchema", "Game_StoreProduct" );			
			dict.Merge( true, 
				crownAmount.ToGDEDict(crownAmountKey),
				storeProductID.ToGDEDict(storeProductIDKey),
				originStoreProductID.ToGDEDict(originStoreProductIDKey)
			);			
			
			return dict;
		}
		
		public override void UpdateCustomItems(bool rebuildKeyList)
		{			
					
		}
	
		public override void LoadFromDict( string dataKey, Dictionary<string, object> dict )
		{
			_key = dataKey;
			
			// A null dictionary goes straight to the manager's values, with the fields' current
			// values passed in as the third arguments.
			if( dict == null )
			{
				LoadFromSavedData(dataKey);
				return;
			}			
			
			dict.TryGetInt(crownAmountKey, out _crownAmount);
			dict.TryGetString(storeProductIDKey, out _storeProductID);
			dict.TryGetString(originStoreProductIDKey, out _originStoreProductID);
			// This runs after the dictionary reads, so each value just read becomes the third
			// argument to the manager's getter, and the getter's result is what the field ends
			// with.
			LoadFromSavedData(dataKey);
		}
		
		
		public override void LoadFromSavedData( string dataKey )
		{
			_key = dataKey;
			
			_crownAmount = GDEDataManager.GetInt( _key, crownAmountKey, _crownAmount);
			_storeProductID = GDEDataManager.GetString( _key, storeProductIDKey, _storeProductID);
			_originStoreProductID = GDEDataManager.GetString( _key, originStoreProductIDKey, _originStoreProductID);
		}

		public GDEGame_StoreProductData ShallowClone()
		{
			// A fresh GUID gives the clone its own key, so its setters write under that key
			// instead of the source's.
			var uniqueKey = Guid.NewGuid().ToString();
			
			var clone       = new GDEGame_StoreProductData(uniqueKey);		
			// These assignments run through the clone's setters. A crownAmount of 0 or a null ID
			// equals the clone's initial value, so no Set call is made for it.
			clone.crownAmount = this.crownAmount;
			clone.storeProductID = this.storeProductID;
			clone.originStoreProductID = this.originStoreProductID;		
			return clone;
		}
		
		public GDEGame_StoreProductData DeepClone()
		{
			var cloned = ShallowClone();
			
			return cloned;
		}

		public void Reset_crownAmount()
		{
			// The default is restored in the manager first. The whole item dictionary is then
			// fetched, and only this field is read back into its backing field, bypassing the
			// setter.
			GDEDataManager.ResetToDefault( _key, crownAmountKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetInt(crownAmountKey, out _crownAmount);
		}
		public void Reset_storeProductID()
		{
			GDEDataManager.ResetToDefault( _key, storeProductIDKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetString(storeProductIDKey, out _storeProductID);
		}
		public void Reset_originStoreProductID()
		{
			GDEDataManager.ResetToDefault( _key, originStoreProductIDKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			restoredSchema.TryGetString(originStoreProductIDKey, out _originStoreProductID);
		}




		public void ResetAll()
		{
			
			GDEDataManager.ResetToDefault( _key, storeProductIDKey);
			GDEDataManager.ResetToDefault( _key, originStoreProductIDKey);
			GDEDataManager.ResetToDefault( _key, crownAmountKey);
			Dictionary<string, object> restoredSchema;
			GDEDataManager.Get(_key, out restoredSchema);
			// Reloading through LoadFromDict refreshes all three fields in one pass. If Get leaves
			// the dictionary null, LoadFromDict falls back to LoadFromSavedData.
			LoadFromDict(_key, restoredSchema);
		}
	}
}
