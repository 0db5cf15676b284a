using uFrame.MVVM;
using uFrame.Json;

// A dialogue UI command (MMDialogueUI subscribes it); global, as the sequencer commands and MMDialogueUI name it.
public struct MoveNarrationHeightCommand : IJSonSerializable
{

    private float _height;

    public float height
    {
        get { return _height; }
        set { _height = value; }
    }

    public string Serialize()
    {
        var __json = new JSONClass();
        __json["height"] = new JSONData (height);
        return __json.ToString();
    }

    public void Deserialize(string json)
    {
        var __node = JSON.Parse (json);
        // A missing key leaves height unchanged, so "{}" keeps the current value (0 on a new
        // struct).
        if (__node ["height"] != null)
        {
            height = __node ["height"].AsFloat;
        }
    }

}
