/*
 * Holds one record with two crown prices and a product ID, mirroring changes into GDEDataManager
 * under the record's key. The constructor registers that key under the type's schema name.
 * Property setters write through to GDEDataManager only when a value actually changes.
 * LoadFromDict fills the fields from a dictionary, then LoadFromSavedData overwrites them with any
 * saved values, using the dictionary values as fallbacks. The Reset methods restore defaults in
 * GDEDataManager and then reread the record so the fields match.
 */
namespace GameDataEditor
{
    public class GDEGame_NonConsumableIAPProductData : IGDEData
    {
	private static string goldCrownPriceKey = "goldCrownPrice";
	private static string silverCrownPriceKey = "silverCrownPrice";
	private static string productIDKey = "productID";
	private int _goldCrownPrice;
	private int _silverCrownPrice;
	private string _productID;
	public GDEGame_NonConsumableIAPProductData(string key) : base(key)
	{
		// Registers the key with GDEDataManager under this type's schema name, so the record
		// exists before any setter writes to it.
		GDEDataManager.RegisterItem(this.SchemaName<GDEGame_NonConsumableIAPProductData>(), key);
	}
	public int goldCrownPrice
	{
		get
		{
			return _goldCrownPrice;
		}

		set
		{
			// The equality check skips SetInt when the value is unchanged, so assigning the same
			// price again stores nothing.
			if (_goldCrownPrice != value)
			{
				_goldCrownPrice = value;
				GDEDataManager.SetInt(_key, goldCrownPriceKey, _goldCrownPrice);
			}
		}
	}
	public int silverCrownPrice
	{
		get
		{
			return _silverCrownPrice;
		}

		set
		{
			if (_silverCrownPrice != value)
			{
				_silverCrownPrice = value;
				GDEDataManager.SetInt(_key, silverCrownPriceKey, _silverCrownPrice);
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
		// The record starts with a "_gdeSchema" entry naming its schema; one entry per field
		// follows, built from the current property values.
		var dict = new System.Collections.Generic.Dictionary<string, object>
		{
			{ "_gdeSchema", "Game_NonConsumableIAPProduct" }
		};
		dict.Merge(true,
			this.goldCrownPrice.ToGDEDict(goldCrownPriceKey),
			this.silverCrownPrice.ToGDEDict(silverCrownPriceKey),
			this.productID.ToGDEDict(productIDKey));
		return dict;
	}

	public override void UpdateCustomItems(bool rebuildKeyList) { }


	public override void LoadFromDict(string dataKey, System.Collections.Generic.Dictionary<string, object> dict)
	{
		_key = dataKey;
		if (dict == null)
		{
			LoadFromSavedData(dataKey);
			return;
		}
		// TryGet writes straight into the backing fields and bypasses the setters, so loading
		// pushes nothing back to GDEDataManager.
		dict.TryGetInt(goldCrownPriceKey, out _goldCrownPrice);
		dict.TryGetInt(silverCrownPriceKey, out _silverCrownPrice);
		dict.TryGetString(productIDKey, out _productID);
		// Runs after the dictionary reads, so saved values win and the dictionary values only fill
		// keys that have no saved data.
		LoadFromSavedData(dataKey);
	}

	public override void LoadFromSavedData(string dataKey)
	{
		_key = dataKey;
		// Each field's current value is passed as the default, so a key with nothing saved keeps
		// what the field already holds.
		_goldCrownPrice = GDEDataManager.GetInt(_key, goldCrownPriceKey, _goldCrownPrice);
		_silverCrownPrice = GDEDataManager.GetInt(_key, silverCrownPriceKey, _silverCrownPrice);
		_productID = GDEDataManager.GetString(_key, productIDKey, _productID);
	}

	public GDEGame_NonConsumableIAPProductData ShallowClone()
	{
		// A fresh GUID key gives the copy its own record; the setters below then store each copied
		// value under that key.
		var newKey = System.Guid.NewGuid().ToString();
		var newData = new GDEGame_NonConsumableIAPProductData(newKey);
		newData.goldCrownPrice = goldCrownPrice;
		newData.silverCrownPrice = silverCrownPrice;
		newData.productID = productID;
		return newData;
	}

	public GDEGame_NonConsumableIAPProductData DeepClone()
	{
		// Every field is an int or a string, so a shallow copy shares no mutable state and also
		// serves as the deep copy.
		var newData = ShallowClone();
		return newData;
	}

	public void Reset_goldCrownPrice()
	{
		GDEDataManager.ResetToDefault(_key, goldCrownPriceKey);
		// Rereads the record after the reset so the field matches the restored default.
		GDEDataManager.Get(_key, out var dict);
		dict.TryGetInt(goldCrownPriceKey, out _goldCrownPrice);
	}
	public void Reset_silverCrownPrice()
	{
		GDEDataManager.ResetToDefault(_key, silverCrownPriceKey);
		GDEDataManager.Get(_key, out var dict);
		dict.TryGetInt(silverCrownPriceKey, out _silverCrownPrice);
	}
	public void Reset_productID()
	{
		GDEDataManager.ResetToDefault(_key, productIDKey);
		GDEDataManager.Get(_key, out var dict);
		dict.TryGetString(productIDKey, out _productID);
	}
	public void ResetAll()
	{
		GDEDataManager.ResetToDefault(_key, productIDKey);
		GDEDataManager.ResetToDefault(_key, goldCrownPriceKey);
		GDEDataManager.ResetToDefault(_key, silverCrownPriceKey);
		GDEDataManager.Get(_key, out var dict);
		// Reloads every field at once; LoadFromDict also reapplies any saved data for this key.
		LoadFromDict(_key, dict);
	}
}
}
