// Replacement for the Pixel Crushers Dialogue System's QuestState: the states of a quest and of its entries.
namespace PixelCrushers.DialogueSystem
{
    public enum QuestState
    {
        Unassigned,
        Active,
        Success,
        Failure,
        Abandoned
    }
}
