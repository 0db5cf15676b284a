using uFrame.MVVM;
using uFrame.Json;

// A dialogue UI command (MMDialogueUI subscribes it); global, as the sequencer commands and MMDialogueUI name it.
public struct StepDialogueBackgroundCommand : IJSonSerializable
{
    /// <summary>
    /// Carries no fields, so the command itself is the signal. It writes no keys, and Deserialize
    /// ignores its input.
    /// </summary>
    public string Serialize()
    {
        var __json = new JSONClass();
        return __json.ToString();
    }

    public void Deserialize(string json)
    {
    }
}
