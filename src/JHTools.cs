using PixelCrushers.DialogueSystem;

/// <summary>
/// Questions about the story state asked across the game.
/// </summary>
public static class JHTools
{
    /// <summary>An additional (purchased) quest event is being played: its main name is set while it runs.</summary>
    public static bool IsOnAddtionalQuestEvent()
    {
        // An unset or cleared variable counts as no additional quest event running.
        return !MMTools.IsNullOrEmptyOrNil(DialogueLua.GetVariable("CurAdditionalQuestEventMainName").AsString);
    }

    /// <summary>The quest is one of the experiment journal quests.</summary>
    public static bool IsExperimentJournal(string questMainName)
    {
        // Reads the quest's IsExperimentJournal field from the dialogue database.
        return DialogueLua.GetQuestField(questMainName, "IsExperimentJournal").AsBool;
    }
}
