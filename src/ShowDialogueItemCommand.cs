using uFrame.MVVM;
using uFrame.Json;

// A dialogue UI command (MMDialogueUI subscribes it); global, as the sequencer commands and MMDialogueUI name it.
public struct ShowDialogueItemCommand : IJSonSerializable
{

    private string _dialogueItemName;

    public string dialogueItemName
    {
        get { return _dialogueItemName; }
        set { _dialogueItemName = value; }
    }

    public string Serialize()
    {
        var __json = new JSONClass();
        __json["dialogueItemName"] = new JSONData (dialogueItemName);
        return __json.ToString();
    }

    public void Deserialize(string json)
    {
        var __node = JSON.Parse (json);
        // Only a present key overwrites dialogueItemName. JSON without it keeps the current name,
        // which is null on a fresh struct.
        if (__node ["dialogueItemName"] != null)
        {
            dialogueItemName = __node ["dialogueItemName"].AsString;
        }
    }

}
