/*
 * Holds one Game_Sprite record as 23 strings: a path, plus sheet and sprite names both unsuffixed
 * and for ten language suffixes. Each value is cached in a private field and stored in
 * GDEDataManager under this record's _key. Loading runs in two passes: LoadFromDict fills the
 * fields from a schema dictionary, then LoadFromSavedData lets values saved in GDEDataManager
 * replace them. Property setters write changed values straight back through
 * GDEDataManager.SetString, and SaveToDict rebuilds a dictionary tagged with the Game_Sprite
 * schema. The Reset methods restore defaults in the store first and only then re-read the affected
 * fields, so the cache follows the store rather than the other way round.
 */
using System;
using System.Collections.Generic;

namespace GameDataEditor
{
/// <summary>
/// Instances are created by GDEDataManager with a data key. Every GDEDataManager call below is
/// addressed by the inherited _key, which LoadFromDict and LoadFromSavedData assign from their
/// dataKey argument.
/// </summary>
public class GDEGame_SpriteData : IGDEData
{
    /// <summary>
    /// Backing field for path. Assigning it directly, as the load and reset methods do, updates
    /// only this cache and writes nothing to GDEDataManager.
    /// </summary>
    private string _path;
    /// <summary>
    /// The unsuffixed sheet and sprite names sit beside the per-language pairs below. Nothing in
    /// this class falls back from a language field to these when that field is null.
    /// </summary>
    private string _sheetName;
    private string _spriteName;
    /// <summary>
    /// From here the fields come in sheet/sprite pairs, one pair per language suffix. Each pair has
    /// its own key strings, properties and Reset methods, and all pairs are handled identically.
    /// </summary>
    private string _sheetNameKo;//한국어
    private string _spriteNameKo;//한국어
    private string _sheetNameJa;//일본어
    private string _spriteNameJa;//일본어
    private string _sheetNameEn;//영어
    private string _spriteNameEn;//영어
    private string _sheetNameZhChs;//간체중국어
    private string _spriteNameZhChs;//간체중국어
    private string _sheetNameZhCht;//번체중국어
    private string _spriteNameZhCht;//번체중국어
    private string _sheetNameDe;//독일어
    private string _spriteNameDe;//독일어
    private string _sheetNameFr;//프랑스어
    private string _spriteNameFr;//프랑스어
    private string _sheetNameEs;//스페인어
    private string _spriteNameEs;//스페인어
    private string _sheetNameIt;//이탈리아어
    private string _spriteNameIt;//이탈리아어
    private string _sheetNameRu;//러시아어
    private string _spriteNameRu;//러시아어

/// <summary>
/// Constructor called by GDEDataManager, do not call manually!
/// </summary>
public GDEGame_SpriteData(string key) : base(key)
{
    // Records the key under this class's schema name in GDEDataManager. This registration
    // therefore happens before any setter runs, which ShallowClone depends on when it copies
    // values into a new instance.
    GDEDataManager.RegisterItem(this.SchemaName(), key);
}

/// <summary>
/// The getter returns only the cached field and does not consult GDEDataManager. A value changed in
/// the store elsewhere shows here only after a load or reset.
/// </summary>
public string path
{
    get
    {
        return _path;
    }
    set
    {
        // String inequality compares content, so assigning an equal value skips the store write
        // entirely; for example, assigning "a" when the field already holds "a" does nothing.
        // Assigning null to a null field is likewise a no-op.
        if (_path != value)
        {
            _path = value;
            // Writes through immediately under this record's _key and the property's key name, so
            // each changed assignment costs one SetString call.
            GDEDataManager.SetString(_key, pathKey, _path);
        }
    }
}

/// <summary>
/// Same write-through pattern as path. sheetName and spriteName are independent, so changing one
/// never touches the other's stored value.
/// </summary>
public string sheetName
{
    get
    {
        return _sheetName;
    }
    set
    {
        if (_sheetName != value)
        {
            _sheetName = value;
            GDEDataManager.SetString(_key, sheetNameKey, _sheetName);
        }
    }
}

public string spriteName
{
    get
    {
        return _spriteName;
    }
    set
    {
        if (_spriteName != value)
        {
            _spriteName = value;
            GDEDataManager.SetString(_key, spriteNameKey, _spriteName);
        }
    }
}

/// <summary>
/// The language-specific properties from here on repeat the same compare-then-SetString pattern.
/// Each is bound to its own key string declared at the bottom of the class.
/// </summary>
public string sheetNameKo
{
    get
    {
        return _sheetNameKo;
    }
    set
    {
        if (_sheetNameKo != value)
        {
            _sheetNameKo = value;
            GDEDataManager.SetString(_key, sheetNameKoKey, _sheetNameKo);
        }
    }
}

public string spriteNameKo
{
    get
    {
        return _spriteNameKo;
    }
    set
    {
        if (_spriteNameKo != value)
        {
            _spriteNameKo = value;
            GDEDataManager.SetString(_key, spriteNameKoKey, _spriteNameKo);
        }
    }
}

public string sheetNameJa
{
    get
    {
        return _sheetNameJa;
    }
    set
    {
        if (_sheetNameJa != value)
        {
            _sheetNameJa = value;
            GDEDataManager.SetString(_key, sheetNameJaKey, _sheetNameJa);
        }
    }
}

public string spriteNameJa
{
    get
    {
        return _spriteNameJa;
    }
    set
    {
        if (_spriteNameJa != value)
        {
            _spriteNameJa = value;
            GDEDataManager.SetString(_key, spriteNameJaKey, _spriteNameJa);
        }
    }
}

public string sheetNameEn
{
    get
    {
        return _sheetNameEn;
    }
    set
    {
        if (_sheetNameEn != value)
        {
            _sheetNameEn = value;
            GDEDataManager.SetString(_key, sheetNameEnKey, _sheetNameEn);
        }
    }
}

public string spriteNameEn
{
    get
    {
        return _spriteNameEn;
    }
    set
    {
        if (_spriteNameEn != value)
        {
            _spriteNameEn = value;
            GDEDataManager.SetString(_key, spriteNameEnKey, _spriteNameEn);
        }
    }
}

/// <summary>
/// ZhChs and ZhCht are separate fields with separate keys, and nothing in this class copies a value
/// between them.
/// </summary>
public string sheetNameZhChs
{
    get
    {
        return _sheetNameZhChs;
    }
    set
    {
        if (_sheetNameZhChs != value)
        {
            _sheetNameZhChs = value;
            GDEDataManager.SetString(_key, sheetNameZhChsKey, _sheetNameZhChs);
        }
    }
}

public string spriteNameZhChs
{
    get
    {
        return _spriteNameZhChs;
    }
    set
    {
        if (_spriteNameZhChs != value)
        {
            _spriteNameZhChs = value;
            GDEDataManager.SetString(_key, spriteNameZhChsKey, _spriteNameZhChs);
        }
    }
}

public string sheetNameZhCht
{
    get
    {
        return _sheetNameZhCht;
    }
    set
    {
        if (_sheetNameZhCht != value)
        {
            _sheetNameZhCht = value;
            GDEDataManager.SetString(_key, sheetNameZhChtKey, _sheetNameZhCht);
        }
    }
}

public string spriteNameZhCht
{
    get
    {
        return _spriteNameZhCht;
    }
    set
    {
        if (_spriteNameZhCht != value)
        {
            _spriteNameZhCht = value;
            GDEDataManager.SetString(_key, spriteNameZhChtKey, _spriteNameZhCht);
        }
    }
}

public string sheetNameDe
{
    get
    {
        return _sheetNameDe;
    }
    set
    {
        if (_sheetNameDe != value)
        {
            _sheetNameDe = value;
            GDEDataManager.SetString(_key, sheetNameDeKey, _sheetNameDe);
        }
    }
}

public string spriteNameDe
{
    get
    {
        return _spriteNameDe;
    }
    set
    {
        if (_spriteNameDe != value)
        {
            _spriteNameDe = value;
            GDEDataManager.SetString(_key, spriteNameDeKey, _spriteNameDe);
        }
    }
}

public string sheetNameFr
{
    get
    {
        return _sheetNameFr;
    }
    set
    {
        if (_sheetNameFr != value)
        {
            _sheetNameFr = value;
            GDEDataManager.SetString(_key, sheetNameFrKey, _sheetNameFr);
        }
    }
}

public string spriteNameFr
{
    get
    {
        return _spriteNameFr;
    }
    set
    {
        if (_spriteNameFr != value)
        {
            _spriteNameFr = value;
            GDEDataManager.SetString(_key, spriteNameFrKey, _spriteNameFr);
        }
    }
}

public string sheetNameEs
{
    get
    {
        return _sheetNameEs;
    }
    set
    {
        if (_sheetNameEs != value)
        {
            _sheetNameEs = value;
            GDEDataManager.SetString(_key, sheetNameEsKey, _sheetNameEs);
        }
    }
}

public string spriteNameEs
{
    get
    {
        return _spriteNameEs;
    }
    set
    {
        if (_spriteNameEs != value)
        {
            _spriteNameEs = value;
            GDEDataManager.SetString(_key, spriteNameEsKey, _spriteNameEs);
        }
    }
}

public string sheetNameIt
{
    get
    {
        return _sheetNameIt;
    }
    set
    {
        if (_sheetNameIt != value)
        {
            _sheetNameIt = value;
            GDEDataManager.SetString(_key, sheetNameItKey, _sheetNameIt);
        }
    }
}

public string spriteNameIt
{
    get
    {
        return _spriteNameIt;
    }
    set
    {
        if (_spriteNameIt != value)
        {
            _spriteNameIt = value;
            GDEDataManager.SetString(_key, spriteNameItKey, _spriteNameIt);
        }
    }
}

public string sheetNameRu
{
    get
    {
        return _sheetNameRu;
    }
    set
    {
        if (_sheetNameRu != value)
        {
            _sheetNameRu = value;
            GDEDataManager.SetString(_key, sheetNameRuKey, _sheetNameRu);
        }
    }
}

/// <summary>
/// This is the last of the 23 properties. A new field needs a matching key string, property and
/// Reset method, plus entries in SaveToDict, LoadFromDict, LoadFromSavedData, ShallowClone and
/// ResetAll.
/// </summary>
public string spriteNameRu
{
    get
    {
        return _spriteNameRu;
    }
    set
    {
        if (_spriteNameRu != value)
        {
            _spriteNameRu = value;
            GDEDataManager.SetString(_key, spriteNameRuKey, _spriteNameRu);
        }
    }
}


/// <summary>
/// Builds a fresh dictionary from the getters on each call. The result therefore reflects the
/// cached fields, not a new read from GDEDataManager.
/// </summary>
public override Dictionary<string, object> SaveToDict()
{
    Dictionary<string, object> _item = new Dictionary<string, object>();
    // Adds the schema tag under _gdeSchema ahead of the 23 field entries, so the dictionary names
    // its own record type.
    _item.Add("_gdeSchema", @"Game_Sprite");

    // Each value goes through ToGDEDict with its key string, the same string that LoadFromDict and
    // LoadFromSavedData look it up by.
    _item.Merge(true, path.ToGDEDict(pathKey));
    _item.Merge(true, sheetName.ToGDEDict(sheetNameKey));
    _item.Merge(true, spriteName.ToGDEDict(spriteNameKey));
    _item.Merge(true, sheetNameKo.ToGDEDict(sheetNameKoKey));
    _item.Merge(true, spriteNameKo.ToGDEDict(spriteNameKoKey));
    _item.Merge(true, sheetNameJa.ToGDEDict(sheetNameJaKey));
    _item.Merge(true, spriteNameJa.ToGDEDict(spriteNameJaKey));
    _item.Merge(true, sheetNameEn.ToGDEDict(sheetNameEnKey));
    _item.Merge(true, spriteNameEn.ToGDEDict(spriteNameEnKey));
    _item.Merge(true, sheetNameZhChs.ToGDEDict(sheetNameZhChsKey));
    _item.Merge(true, spriteNameZhChs.ToGDEDict(spriteNameZhChsKey));
    _item.Merge(true, sheetNameZhCht.ToGDEDict(sheetNameZhChtKey));
    _item.Merge(true, spriteNameZhCht.ToGDEDict(spriteNameZhChtKey));
    _item.Merge(true, sheetNameDe.ToGDEDict(sheetNameDeKey));
    _item.Merge(true, spriteNameDe.ToGDEDict(spriteNameDeKey));
    _item.Merge(true, sheetNameFr.ToGDEDict(sheetNameFrKey));
    _item.Merge(true, spriteNameFr.ToGDEDict(spriteNameFrKey));
    _item.Merge(true, sheetNameEs.ToGDEDict(sheetNameEsKey));
    _item.Merge(true, spriteNameEs.ToGDEDict(spriteNameEsKey));
    _item.Merge(true, sheetNameIt.ToGDEDict(sheetNameItKey));
    _item.Merge(true, spriteNameIt.ToGDEDict(spriteNameItKey));
    _item.Merge(true, sheetNameRu.ToGDEDict(sheetNameRuKey));
    _item.Merge(true, spriteNameRu.ToGDEDict(spriteNameRuKey));

    return _item;
}

public override void UpdateCustomItems(bool rebuildKeyList)
{
}

/// <summary>
/// Loads in two passes. Values from dict form the base, then LoadFromSavedData lets values saved in
/// GDEDataManager override them field by field.
/// </summary>
public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
{
    // _key is assigned first because LoadFromSavedData, and every later setter or reset, addresses
    // GDEDataManager through it.
    _key = dataKey;

    // With no dictionary there is no base to read, so only the saved-data pass runs. It uses
    // whatever the fields already hold as fallbacks, which in a freshly constructed object are
    // null.
    if (dict == null)
    {
        LoadFromSavedData(dataKey);
        return;
    }

    // Reads straight into the backing fields, bypassing the setters, so this pass writes nothing
    // to GDEDataManager.
    dict.TryGetString(pathKey, out _path);
    dict.TryGetString(sheetNameKey, out _sheetName);
    dict.TryGetString(spriteNameKey, out _spriteName);
    dict.TryGetString(sheetNameKoKey, out _sheetNameKo);
    dict.TryGetString(spriteNameKoKey, out _spriteNameKo);
    dict.TryGetString(sheetNameJaKey, out _sheetNameJa);
    dict.TryGetString(spriteNameJaKey, out _spriteNameJa);
    dict.TryGetString(sheetNameEnKey, out _sheetNameEn);
    dict.TryGetString(spriteNameEnKey, out _spriteNameEn);
    dict.TryGetString(sheetNameZhChsKey, out _sheetNameZhChs);
    dict.TryGetString(spriteNameZhChsKey, out _spriteNameZhChs);
    dict.TryGetString(sheetNameZhChtKey, out _sheetNameZhCht);
    dict.TryGetString(spriteNameZhChtKey, out _spriteNameZhCht);
    dict.TryGetString(sheetNameDeKey, out _sheetNameDe);
    dict.TryGetString(spriteNameDeKey, out _spriteNameDe);
    dict.TryGetString(sheetNameFrKey, out _sheetNameFr);
    dict.TryGetString(spriteNameFrKey, out _spriteNameFr);
    dict.TryGetString(sheetNameEsKey, out _sheetNameEs);
    dict.TryGetString(spriteNameEsKey, out _spriteNameEs);
    dict.TryGetString(sheetNameItKey, out _sheetNameIt);
    dict.TryGetString(spriteNameItKey, out _spriteNameIt);
    dict.TryGetString(sheetNameRuKey, out _sheetNameRu);
    dict.TryGetString(spriteNameRuKey, out _spriteNameRu);

    // This call must come after the dictionary pass, because its GetString calls take the
    // just-loaded field values as their last argument. For example, path "a" from dict is passed
    // in as the value GetString receives alongside pathKey.
    LoadFromSavedData(dataKey);
}

/// <summary>
/// Refreshes every field from GDEDataManager for dataKey and also reassigns _key. It can be called
/// on its own, as LoadFromDict does when given a null dictionary.
/// </summary>
public override void LoadFromSavedData(string dataKey)
{
    _key = dataKey;

    // Each call passes the current field value as its last argument, so order matters: fields
    // filled by LoadFromDict must already be in place before this runs.
    _path = GDEDataManager.GetString(_key, pathKey, _path);
    _sheetName = GDEDataManager.GetString(_key, sheetNameKey, _sheetName);
    _spriteName = GDEDataManager.GetString(_key, spriteNameKey, _spriteName);
    _sheetNameKo = GDEDataManager.GetString(_key, sheetNameKoKey, _sheetNameKo);
    _spriteNameKo = GDEDataManager.GetString(_key, spriteNameKoKey, _spriteNameKo);
    _sheetNameJa = GDEDataManager.GetString(_key, sheetNameJaKey, _sheetNameJa);
    _spriteNameJa = GDEDataManager.GetString(_key, spriteNameJaKey, _spriteNameJa);
    _sheetNameEn = GDEDataManager.GetString(_key, sheetNameEnKey, _sheetNameEn);
    _spriteNameEn = GDEDataManager.GetString(_key, spriteNameEnKey, _spriteNameEn);
    _sheetNameZhChs = GDEDataManager.GetString(_key, sheetNameZhChsKey, _sheetNameZhChs);
    _spriteNameZhChs = GDEDataManager.GetString(_key, spriteNameZhChsKey, _spriteNameZhChs);
    _sheetNameZhCht = GDEDataManager.GetString(_key, sheetNameZhChtKey, _sheetNameZhCht);
    _spriteNameZhCht = GDEDataManager.GetString(_key, spriteNameZhChtKey, _spriteNameZhCht);
    _sheetNameDe = GDEDataManager.GetString(_key, sheetNameDeKey, _sheetNameDe);
    _spriteNameDe = GDEDataManager.GetString(_key, spriteNameDeKey, _spriteNameDe);
    _sheetNameFr = GDEDataManager.GetString(_key, sheetNameFrKey, _sheetNameFr);
    _spriteNameFr = GDEDataManager.GetString(_key, spriteNameFrKey, _spriteNameFr);
    _sheetNameEs = GDEDataManager.GetString(_key, sheetNameEsKey, _sheetNameEs);
    _spriteNameEs = GDEDataManager.GetString(_key, spriteNameEsKey, _spriteNameEs);
    _sheetNameIt = GDEDataManager.GetString(_key, sheetNameItKey, _sheetNameIt);
    _spriteNameIt = GDEDataManager.GetString(_key, spriteNameItKey, _spriteNameIt);
    _sheetNameRu = GDEDataManager.GetString(_key, sheetNameRuKey, _sheetNameRu);
    _spriteNameRu = GDEDataManager.GetString(_key, spriteNameRuKey, _spriteNameRu);

}

// Copy this object, returned copy will have a new key from original
public GDEGame_SpriteData ShallowClone()
{
    // A fresh Guid string means the copy is registered under a key distinct from this record's.
    string _newKey = Guid.NewGuid().ToString();

    // The constructor registers the new key with GDEDataManager before any value is copied.
    GDEGame_SpriteData _item = new GDEGame_SpriteData(_newKey);
    // Values are copied through the setters, not the fields. Each one that differs from the new
    // object's null starting value is written to GDEDataManager under the copy's key, while a null
    // source value matches and causes no write.
    _item.path = path;
    _item.sheetName = sheetName;
    _item.spriteName = spriteName;
    _item.sheetNameKo = sheetNameKo;
    _item.spriteNameKo = spriteNameKo;
    _item.sheetNameJa = sheetNameJa;
    _item.spriteNameJa = spriteNameJa;
    _item.sheetNameEn = sheetNameEn;
    _item.spriteNameEn = spriteNameEn;
    _item.sheetNameZhChs = sheetNameZhChs;
    _item.spriteNameZhChs = spriteNameZhChs;
    _item.sheetNameZhCht = sheetNameZhCht;
    _item.spriteNameZhCht = spriteNameZhCht;
    _item.sheetNameDe = sheetNameDe;
    _item.spriteNameDe = spriteNameDe;
    _item.sheetNameFr = sheetNameFr;
    _item.spriteNameFr = spriteNameFr;
    _item.sheetNameEs = sheetNameEs;
    _item.spriteNameEs = spriteNameEs;
    _item.sheetNameIt = sheetNameIt;
    _item.spriteNameIt = spriteNameIt;
    _item.sheetNameRu = sheetNameRu;
    _item.spriteNameRu = spriteNameRu;
    return _item;
}

// Copy this object, returned copy will have a new key from original
public GDEGame_SpriteData DeepClone()
{
    // Returns ShallowClone's result unchanged. All 23 fields are strings, so there is no nested
    // object to copy separately.
    GDEGame_SpriteData _item = ShallowClone();

    return _item;

}

/// <summary>
/// Resets only path. The store is restored first, then the whole record is fetched and the field
/// re-read, so the cache ends up matching GDEDataManager instead of a value computed here.
/// </summary>
public void Reset_path()
{
    // This must precede Get; reading before the reset would bring back the value stored before it.
    GDEDataManager.ResetToDefault(_key, pathKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    // Reads through TryGetString straight into the field, bypassing the setter, so no SetString
    // write follows the reset.
    data.TryGetString(pathKey, out _path);
}

/// <summary>
/// Same three steps as Reset_path, applied to sheetName. Every Reset_ method below differs only in
/// the key and field it names.
/// </summary>
public void Reset_sheetName()
{
    GDEDataManager.ResetToDefault(_key, sheetNameKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(sheetNameKey, out _sheetName);
}

public void Reset_spriteName()
{
    GDEDataManager.ResetToDefault(_key, spriteNameKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(spriteNameKey, out _spriteName);
}

public void Reset_sheetNameKo()
{
    GDEDataManager.ResetToDefault(_key, sheetNameKoKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(sheetNameKoKey, out _sheetNameKo);
}

public void Reset_spriteNameKo()
{
    GDEDataManager.ResetToDefault(_key, spriteNameKoKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(spriteNameKoKey, out _spriteNameKo);
}

public void Reset_sheetNameJa()
{
    GDEDataManager.ResetToDefault(_key, sheetNameJaKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(sheetNameJaKey, out _sheetNameJa);
}

public void Reset_spriteNameJa()
{
    GDEDataManager.ResetToDefault(_key, spriteNameJaKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(spriteNameJaKey, out _spriteNameJa);
}

public void Reset_sheetNameEn()
{
    GDEDataManager.ResetToDefault(_key, sheetNameEnKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(sheetNameEnKey, out _sheetNameEn);
}

public void Reset_spriteNameEn()
{
    GDEDataManager.ResetToDefault(_key, spriteNameEnKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(spriteNameEnKey, out _spriteNameEn);
}

public void Reset_sheetNameZhChs()
{
    GDEDataManager.ResetToDefault(_key, sheetNameZhChsKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(sheetNameZhChsKey, out _sheetNameZhChs);
}

public void Reset_spriteNameZhChs()
{
    GDEDataManager.ResetToDefault(_key, spriteNameZhChsKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(spriteNameZhChsKey, out _spriteNameZhChs);
}

public void Reset_sheetNameZhCht()
{
    GDEDataManager.ResetToDefault(_key, sheetNameZhChtKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(sheetNameZhChtKey, out _sheetNameZhCht);
}

public void Reset_spriteNameZhCht()
{
    GDEDataManager.ResetToDefault(_key, spriteNameZhChtKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(spriteNameZhChtKey, out _spriteNameZhCht);
}

public void Reset_sheetNameDe()
{
    GDEDataManager.ResetToDefault(_key, sheetNameDeKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(sheetNameDeKey, out _sheetNameDe);
}

public void Reset_spriteNameDe()
{
    GDEDataManager.ResetToDefault(_key, spriteNameDeKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(spriteNameDeKey, out _spriteNameDe);
}

public void Reset_sheetNameFr()
{
    GDEDataManager.ResetToDefault(_key, sheetNameFrKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(sheetNameFrKey, out _sheetNameFr);
}

public void Reset_spriteNameFr()
{
    GDEDataManager.ResetToDefault(_key, spriteNameFrKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(spriteNameFrKey, out _spriteNameFr);
}

public void Reset_sheetNameEs()
{
    GDEDataManager.ResetToDefault(_key, sheetNameEsKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(sheetNameEsKey, out _sheetNameEs);
}

public void Reset_spriteNameEs()
{
    GDEDataManager.ResetToDefault(_key, spriteNameEsKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(spriteNameEsKey, out _spriteNameEs);
}

public void Reset_sheetNameIt()
{
    GDEDataManager.ResetToDefault(_key, sheetNameItKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(sheetNameItKey, out _sheetNameIt);
}

public void Reset_spriteNameIt()
{
    GDEDataManager.ResetToDefault(_key, spriteNameItKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(spriteNameItKey, out _spriteNameIt);
}

public void Reset_sheetNameRu()
{
    GDEDataManager.ResetToDefault(_key, sheetNameRuKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(sheetNameRuKey, out _sheetNameRu);
}

public void Reset_spriteNameRu()
{
    GDEDataManager.ResetToDefault(_key, spriteNameRuKey);
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    data.TryGetString(spriteNameRuKey, out _spriteNameRu);
}
/// <summary>
/// Restores all 23 keys in the store before reading anything back. It then reloads every field
/// through a single LoadFromDict call rather than re-reading each key separately.
/// </summary>
public void ResetAll()
{
    GDEDataManager.ResetToDefault(_key, pathKey);
    GDEDataManager.ResetToDefault(_key, sheetNameKey);
    GDEDataManager.ResetToDefault(_key, spriteNameKey);
    GDEDataManager.ResetToDefault(_key, sheetNameKoKey);
    GDEDataManager.ResetToDefault(_key, spriteNameKoKey);
    GDEDataManager.ResetToDefault(_key, sheetNameJaKey);
    GDEDataManager.ResetToDefault(_key, spriteNameJaKey);
    GDEDataManager.ResetToDefault(_key, sheetNameEnKey);
    GDEDataManager.ResetToDefault(_key, spriteNameEnKey);
    GDEDataManager.ResetToDefault(_key, sheetNameZhChsKey);
    GDEDataManager.ResetToDefault(_key, spriteNameZhChsKey);
    GDEDataManager.ResetToDefault(_key, sheetNameZhChtKey);
    GDEDataManager.ResetToDefault(_key, spriteNameZhChtKey);
    GDEDataManager.ResetToDefault(_key, sheetNameDeKey);
    GDEDataManager.ResetToDefault(_key, spriteNameDeKey);
    GDEDataManager.ResetToDefault(_key, sheetNameFrKey);
    GDEDataManager.ResetToDefault(_key, spriteNameFrKey);
    GDEDataManager.ResetToDefault(_key, sheetNameEsKey);
    GDEDataManager.ResetToDefault(_key, spriteNameEsKey);
    GDEDataManager.ResetToDefault(_key, sheetNameItKey);
    GDEDataManager.ResetToDefault(_key, spriteNameItKey);
    GDEDataManager.ResetToDefault(_key, sheetNameRuKey);
    GDEDataManager.ResetToDefault(_key, spriteNameRuKey);
    // The fetched record goes through LoadFromDict, which also runs LoadFromSavedData afterwards.
    // If Get yields null, LoadFromDict takes its saved-data-only branch instead.
    Dictionary<string, object> data;
    GDEDataManager.Get(_key, out data);
    LoadFromDict(_key, data);
}
/// <summary>
/// Schema property names, use these to Get/Set values when not using Code Gen properties
/// </summary>
static private string pathKey = "path";
/// <summary>
/// Each key string, pathKey included, is the stored property name used for one field by its setter,
/// SaveToDict, both load methods and the resets. Changing one makes values stored under the old
/// name unreachable through this class.
/// </summary>
static private string sheetNameKey = "sheetName";
static private string spriteNameKey = "spriteName";
static private string sheetNameKoKey = "sheetNameKo";
static private string spriteNameKoKey = "spriteNameKo";
static private string sheetNameJaKey = "sheetNameJa";
static private string spriteNameJaKey = "spriteNameJa";
static private string sheetNameEnKey = "sheetNameEn";
static private string spriteNameEnKey = "spriteNameEn";
static private string sheetNameZhChsKey = "sheetNameZhChs";
static private string spriteNameZhChsKey = "spriteNameZhChs";
static private string sheetNameZhChtKey = "sheetNameZhCht";
static private string spriteNameZhChtKey = "spriteNameZhCht";
static private string sheetNameDeKey = "sheetNameDe";
static private string spriteNameDeKey = "spriteNameDe";
static private string sheetNameFrKey = "sheetNameFr";
static private string spriteNameFrKey = "spriteNameFr";
static private string sheetNameEsKey = "sheetNameEs";
static private string spriteNameEsKey = "spriteNameEs";
static private string sheetNameItKey = "sheetNameIt";
static private string spriteNameItKey = "spriteNameIt";
static private string sheetNameRuKey = "sheetNameRu";
static private string spriteNameRuKey = "spriteNameRu";

} // GDEGame_SpriteData

} // namespace
