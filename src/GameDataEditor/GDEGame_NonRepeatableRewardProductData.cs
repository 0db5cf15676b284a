/*
 * Keeps a silver crown reward and a product ID for one record, writing each changed property
 * through to GDEDataManager under the record's key. Loading reads a dictionary first, then lets
 * saved values from GDEDataManager replace the fields wherever they exist. ShallowClone creates a
 * GUID-keyed record and copies values through the setters. The Reset methods restore defaults in
 * GDEDataManager and reread the stored record.
 */
namespace GameDataEditor
{
    public class GDEGame_NonRepeatableRewardProductData : IGDEData
    {
	private static string rewardSilverCrownKey = "rewardSilverCrown";
	private static string productIDKey = "productID";
	private int _rewardSilverCrown;
	private string _productID;
	public GDEGame_NonRepeatableRewardProductData(string key) : base(key)
	{
		GDEDataManager.RegisterItem(this.SchemaName<GDEGame_NonRepeatableRewardProductData>(), key);
	}
	public int rewardSilverCrown
	{
		get
		{
			return _rewardSilverCrown;
		}

		set
		{
			// Only a changed value reaches SetInt, so repeated assignments of the same amount
			// store nothing.
			if (_rewardSilverCrown != value)
			{
				_rewardSilverCrown = value;
				GDEDataManager.SetInt(_key, rewardSilverCrownKey, _rewardSilverCrown);
			}
		}
	}
	public string productID
	{
		get
		{
			return _productID;
		}

		set
		{
			if (_productID != value)
			{
				_productID = value;
				GDEDataManager.SetString(_key, productIDKey, _productID);
			}
		}
	}
	public override System.Collections.Generic.Dictionary<string, object> SaveToDict()
	{
		var dict = new System.Collections.Generic.Dictionary<string, object>
		{
			{ "_gdeSchema", "Game_NonRepeatableRewardProduct" }
		};
		dict.Merge(true,
			this.rewardSilverCrown.ToGDEDict(rewardSilverCrownKey),
			this.productID.ToGDEDict(productIDKey));
		return dict;
	}

	public override void UpdateCustomItems(bool rebuildKeyList) { }


	public override void LoadFromDict(string dataKey, System.Collections.Generic.Dictionary<string, object> dict)
	{
		_key = dataKey;
		// With no dictionary, the fields load from saved data alone and keep their current values
		// as fallbacks.
		if (dict == null)
		{
			LoadFromSavedData(dataKey);
			return;
		}
		// These reads fill the backing fields directly, so nothing is written back to
		// GDEDataManager while loading.
		dict.TryGetInt(rewardSilverCrownKey, out _rewardSilverCrown);
		dict.TryGetString(productIDKey, out _productID);
		LoadFromSavedData(dataKey);
	}

	public override void LoadFromSavedData(string dataKey)
	{
		_key = dataKey;
		// Passing the field as the default keeps the dictionary value when no saved value exists
		// for this key.
		_rewardSilverCrown = GDEDataManager.GetInt(_key, rewardSilverCrownKey, _rewardSilverCrown);
		_productID = GDEDataManager.GetString(_key, productIDKey, _productID);
	}

	public GDEGame_NonRepeatableRewardProductData ShallowClone()
	{
		var newKey = System.Guid.NewGuid().ToString();
		var newData = new GDEGame_NonRepeatableRewardProductData(newKey);
		// The copy's fields start at 0 and null, so a source value equal to those is not sent to
		// SetInt or SetString by the setters.
		newData.rewardSilverCrown = rewardSilverCrown;
		newData.productID = productID;
		return newData;
	}

	public GDEGame_NonRepeatableRewardProductData DeepClone()
	{
		// Both fields are an int and a string, so the shallow copy already shares nothing mutable.
		var newData = ShallowClone();
		return newData;
	}

	public void Reset_rewardSilverCrown()
	{
		GDEDataManager.ResetToDefault(_key, rewardSilverCrownKey);
		// Get returns the whole record, but only this key is read back into its field.
		GDEDataManager.Get(_key, out var dict);
		dict.TryGetInt(rewardSilverCrownKey, out _rewardSilverCrown);
	}
	public void Reset_productID()
	{
		GDEDataManager.ResetToDefault(_key, productIDKey);
		GDEDataManager.Get(_key, out var dict);
		dict.TryGetString(productIDKey, out _productID);
	}
	public void ResetAll()
	{
		// Resets both keys, then reloads both fields through LoadFromDict in one pass.
		GDEDataManager.ResetToDefault(_key, productIDKey);
		GDEDataManager.ResetToDefault(_key, rewardSilverCrownKey);
		GDEDataManager.Get(_key, out var dict);
		LoadFromDict(_key, dict);
	}
}
}
