/*
 * Declares four plain enums naming conversation kinds, conversation event stages, event progress
 * kinds and collection kinds; none carries behaviour.
 */
namespace Welravia
{
    public enum ConversationType
    {
        Quest,
        Direction,
        Action,
        GossipTouch,
        GossipTouchPlayer,
        LevelChange,
        Minigame,
    }

    public enum ConversationEventState
    {
        Start,
        Save,
        CompleteEvent,
        Cancel,
        End,
        PostEnd,
    }

    public enum EventProgressType
    {
        Linear,
        Optional,
        Loop,
    }

    public enum CollectionType
    {
        Character,
        Item,
        Portal,
    }
}
