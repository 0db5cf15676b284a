/*
 * Keeps one record of an object's display and direction settings (a flag, five strings and a 2D
 * offset) in fields that mirror GDEDataManager entries under the record's key. Each setter
 * compares against its current field and calls the matching typed Set method only on a change,
 * while the load methods write fields directly and so store nothing. LoadFromDict reads a
 * dictionary first and then calls LoadFromSavedData, whose saved values take precedence. Clones
 * get a new GUID key and receive their values through the setters. Each Reset method restores one
 * key's default in GDEDataManager before rereading the record.
 */
namespace GameDataEditor
{
    public class GDEGame_ObjectStatusDataData : IGDEData
    {
	/// <summary>
	/// These key names are shared by the setters, SaveToDict, both loaders and the Reset methods;
	/// renaming one changes where its value is stored and looked up.
	/// </summary>
	private static string isDirectionChangeAvailableKey = "isDirectionChangeAvailable";
	private static string bodyTypeKey = "bodyType";
	private static string directionTypeKey = "directionType";
	private static string defaultAnimationNameKey = "defaultAnimationName";
	/// <summary>
	/// Follows the field-name-plus-Key pattern, which doubles the suffix because the field name
	/// already ends in Key.
	/// </summary>
	private static string dialogueIllustrationKeyKey = "dialogueIllustrationKey";
	private static string spriteKeyKey = "spriteKey";
	private static string triggerIconOffsetKey = "triggerIconOffset";
	private bool _isDirectionChangeAvailable;
	private string _bodyType;
	private string _directionType;
	private string _defaultAnimationName;
	private string _dialogueIllustrationKey;
	private string _spriteKey;
	/// <summary>
	/// Vector2 is a struct, so this field holds its own copy of the offset and returns copies from
	/// the getter.
	/// </summary>
	private UnityEngine.Vector2 _triggerIconOffset;
	public GDEGame_ObjectStatusDataData(string key) : base(key)
	{
		// Registers the key with GDEDataManager under this type's schema name, so the record
		// exists before any setter writes to it.
		GDEDataManager.RegisterItem(this.SchemaName<GDEGame_ObjectStatusDataData>(), key);
	}
	public bool isDirectionChangeAvailable
	{
		get
		{
			return _isDirectionChangeAvailable;
		}

		set
		{
			// A repeated assignment of the same flag is skipped, so SetBool runs only when the
			// stored value would change.
			if (_isDirectionChangeAvailable != value)
			{
				_isDirectionChangeAvailable = value;
				GDEDataManager.SetBool(_key, isDirectionChangeAvailableKey, _isDirectionChangeAvailable);
			}
		}
	}
	public string bodyType
	{
		get
		{
			return _bodyType;
		}

		set
		{
			if (_bodyType != value)
			{
				_bodyType = value;
				GDEDataManager.SetString(_key, bodyTypeKey, _bodyType);
			}
		}
	}
	public string directionType
	{
		get
		{
			return _directionType;
		}

		set
		{
			if (_directionType != value)
			{
				_directionType = value;
				GDEDataManager.SetString(_key, directionTypeKey, _directionType);
			}
		}
	}
	public string defaultAnimationName
	{
		get
		{
			return _defaultAnimationName;
		}

		set
		{
			if (_defaultAnimationName != value)
			{
				_defaultAnimationName = value;
				GDEDataManager.SetString(_key, defaultAnimationNameKey, _defaultAnimationName);
			}
		}
	}
	public string dialogueIllustrationKey
	{
		get
		{
			return _dialogueIllustrationKey;
		}

		set
		{
			if (_dialogueIllustrationKey != value)
			{
				_dialogueIllustrationKey = value;
				GDEDataManager.SetString(_key, dialogueIllustrationKeyKey, _dialogueIllustrationKey);
			}
		}
	}
	public string spriteKey
	{
		get
		{
			return _spriteKey;
		}

		set
		{
			if (_spriteKey != value)
			{
				_spriteKey = value;
				GDEDataManager.SetString(_key, spriteKeyKey, _spriteKey);
			}
		}
	}
	public UnityEngine.Vector2 triggerIconOffset
	{
		get
		{
			return _triggerIconOffset;
		}

		set
		{
			// Unity's Vector2 inequality is approximate, so an offset change smaller than its
			// tolerance is neither kept nor sent to SetVector2.
			if (_triggerIconOffset != value)
			{
				_triggerIconOffset = value;
				GDEDataManager.SetVector2(_key, triggerIconOffsetKey, _triggerIconOffset);
			}
		}
	}
	public override System.Collections.Generic.Dictionary<string, object> SaveToDict()
	{
		var dict = new System.Collections.Generic.Dictionary<string, object>
		{
			{ "_gdeSchema", "Game_ObjectStatusData" }
		};
		// All seven fields are merged in after the schema entry, each built from its current
		// property value.
		dict.Merge(true,
			this.isDirectionChangeAvailable.ToGDEDict(isDirectionChangeAvailableKey),
			this.bodyType.ToGDEDict(bodyTypeKey),
			this.directionType.ToGDEDict(directionTypeKey),
			this.defaultAnimationName.ToGDEDict(defaultAnimationNameKey),
			this.dialogueIllustrationKey.ToGDEDict(dialogueIllustrationKeyKey),
			this.spriteKey.ToGDEDict(spriteKeyKey),
			this.triggerIconOffset.ToGDEDict(triggerIconOffsetKey));
		return dict;
	}

	public override void UpdateCustomItems(bool rebuildKeyList) { }


	public override void LoadFromDict(string dataKey, System.Collections.Generic.Dictionary<string, object> dict)
	{
		_key = dataKey;
		// With no dictionary, the fields come from saved data alone and keep their current values
		// as fallbacks.
		if (dict == null)
		{
			LoadFromSavedData(dataKey);
			return;
		}
		// TryGet fills the backing fields directly, bypassing the setters, so reading the
		// dictionary stores nothing in GDEDataManager.
		dict.TryGetBool(isDirectionChangeAvailableKey, out _isDirectionChangeAvailable);
		dict.TryGetString(bodyTypeKey, out _bodyType);
		dict.TryGetString(directionTypeKey, out _directionType);
		dict.TryGetString(defaultAnimationNameKey, out _defaultAnimationName);
		dict.TryGetString(dialogueIllustrationKeyKey, out _dialogueIllustrationKey);
		dict.TryGetString(spriteKeyKey, out _spriteKey);
		dict.TryGetVector2(triggerIconOffsetKey, out _triggerIconOffset);
		// Called last so that saved values override whatever the dictionary supplied.
		LoadFromSavedData(dataKey);
	}

	public override void LoadFromSavedData(string dataKey)
	{
		_key = dataKey;
		// Each current field value is passed as the default, so keys with nothing saved keep the
		// dictionary value.
		_isDirectionChangeAvailable = GDEDataManager.GetBool(_key, isDirectionChangeAvailableKey, _isDirectionChangeAvailable);
		_bodyType = GDEDataManager.GetString(_key, bodyTypeKey, _bodyType);
		_directionType = GDEDataManager.GetString(_key, directionTypeKey, _directionType);
		_defaultAnimationName = GDEDataManager.GetString(_key, defaultAnimationNameKey, _defaultAnimationName);
		_dialogueIllustrationKey = GDEDataManager.GetString(_key, dialogueIllustrationKeyKey, _dialogueIllustrationKey);
		_spriteKey = GDEDataManager.GetString(_key, spriteKeyKey, _spriteKey);
		_triggerIconOffset = GDEDataManager.GetVector2(_key, triggerIconOffsetKey, _triggerIconOffset);
	}

	public GDEGame_ObjectStatusDataData ShallowClone()
	{
		// A fresh GUID key gives the copy its own registered record, separate from this one.
		var newKey = System.Guid.NewGuid().ToString();
		var newData = new GDEGame_ObjectStatusDataData(newKey);
		// The copy starts at false, null and a zero vector, so a source value equal to one of
		// those is not passed on by the setters.
		newData.isDirectionChangeAvailable = isDirectionChangeAvailable;
		newData.bodyType = bodyType;
		newData.directionType = directionType;
		newData.defaultAnimationName = defaultAnimationName;
		newData.dialogueIllustrationKey = dialogueIllustrationKey;
		newData.spriteKey = spriteKey;
		newData.triggerIconOffset = triggerIconOffset;
		return newData;
	}

	public GDEGame_ObjectStatusDataData DeepClone()
	{
		// A bool, strings and a Vector2 struct share no mutable state, so the shallow copy doubles
		// as the deep copy.
		var newData = ShallowClone();
		return newData;
	}

	public void Reset_isDirectionChangeAvailable()
	{
		GDEDataManager.ResetToDefault(_key, isDirectionChangeAvailableKey);
		// Fetches the record again so the field picks up the default that was just restored.
		GDEDataManager.Get(_key, out var dict);
		dict.TryGetBool(isDirectionChangeAvailableKey, out _isDirectionChangeAvailable);
	}
	public void Reset_bodyType()
	{
		GDEDataManager.ResetToDefault(_key, bodyTypeKey);
		GDEDataManager.Get(_key, out var dict);
		dict.TryGetString(bodyTypeKey, out _bodyType);
	}
	public void Reset_directionType()
	{
		GDEDataManager.ResetToDefault(_key, directionTypeKey);
		GDEDataManager.Get(_key, out var dict);
		dict.TryGetString(directionTypeKey, out _directionType);
	}
	public void Reset_defaultAnimationName()
	{
		GDEDataManager.ResetToDefault(_key, defaultAnimationNameKey);
		GDEDataManager.Get(_key, out var dict);
		dict.TryGetString(defaultAnimationNameKey, out _defaultAnimationName);
	}
	public void Reset_dialogueIllustrationKey()
	{
		GDEDataManager.ResetToDefault(_key, dialogueIllustrationKeyKey);
		GDEDataManager.Get(_key, out var dict);
		dict.TryGetString(dialogueIllustrationKeyKey, out _dialogueIllustrationKey);
	}
	public void Reset_spriteKey()
	{
		GDEDataManager.ResetToDefault(_key, spriteKeyKey);
		GDEDataManager.Get(_key, out var dict);
		dict.TryGetString(spriteKeyKey, out _spriteKey);
	}
	public void Reset_triggerIconOffset()
	{
		GDEDataManager.ResetToDefault(_key, triggerIconOffsetKey);
		GDEDataManager.Get(_key, out var dict);
		dict.TryGetVector2(triggerIconOffsetKey, out _triggerIconOffset);
	}
	public void ResetAll()
	{
		// Resets all seven keys before the single reload below.
		GDEDataManager.ResetToDefault(_key, bodyTypeKey);
		GDEDataManager.ResetToDefault(_key, directionTypeKey);
		GDEDataManager.ResetToDefault(_key, triggerIconOffsetKey);
		GDEDataManager.ResetToDefault(_key, defaultAnimationNameKey);
		GDEDataManager.ResetToDefault(_key, isDirectionChangeAvailableKey);
		GDEDataManager.ResetToDefault(_key, dialogueIllustrationKeyKey);
		GDEDataManager.ResetToDefault(_key, spriteKeyKey);
		GDEDataManager.Get(_key, out var dict);
		// LoadFromDict refreshes every field from the reset record, then reapplies any saved data.
		LoadFromDict(_key, dict);
	}
}
}
