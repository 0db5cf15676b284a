/*
 * Carries one flag, ActivateDialogueExtraButtons, and turns it to and from a JSON object whose
 * single key has the same name as the property.
 */
using uFrame.MVVM;
using uFrame.Json;

// A dialogue UI command (MMDialogueUI subscribes it); global, as the sequencer commands and MMDialogueUI name it.
public struct SetDialogueExtraButtonsActiveCommand : IJSonSerializable
{

    private bool _ActivateDialogueExtraButtons;

    public bool ActivateDialogueExtraButtons
    {
        get { return _ActivateDialogueExtraButtons; }
        set { _ActivateDialogueExtraButtons = value; }
    }

    public string Serialize()
    {
        var __json = new JSONClass();
        __json["ActivateDialogueExtraButtons"] = new JSONData (ActivateDialogueExtraButtons);
        return __json.ToString();
    }

    public void Deserialize(string json)
    {
        var __node = JSON.Parse (json);
        // If the key is missing from the JSON, the flag keeps its value, which for a new struct is
        // false.
        if (__node ["ActivateDialogueExtraButtons"] != null)
        {
            ActivateDialogueExtraButtons = __node ["ActivateDialogueExtraButtons"].AsBool;
        }
    }

}
