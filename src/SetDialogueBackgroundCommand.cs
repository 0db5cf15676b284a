using uFrame.MVVM;
using uFrame.Json;

// A dialogue UI command (MMDialogueUI subscribes it); global, as the sequencer commands and MMDialogueUI name it.
public struct SetDialogueBackgroundCommand : IJSonSerializable
{

    private string _spriteKey;

    public string spriteKey
    {
        get { return _spriteKey; }
        set { _spriteKey = value; }
    }

    public string Serialize()
    {
        var __json = new JSONClass();
        __json["spriteKey"] = new JSONData (spriteKey);
        return __json.ToString();
    }

    public void Deserialize(string json)
    {
        var __node = JSON.Parse (json);
        // A key missing from the JSON leaves spriteKey unchanged, so a reused struct keeps its
        // previous key.
        if (__node ["spriteKey"] != null)
        {
            spriteKey = __node ["spriteKey"].AsString;
        }
    }

}
