/*
 * Three enums for minigames: the kind of minigame, how its goal count is kept, and its outcome
 * state. Their zero defaults are None, SetMaxCount and None.
 */
namespace Welravia
{
    public enum MinigameCategory
    {
        None,
        Runaway,
        Chase,
        FindPassword,
        ReadLetter,
        Puzzle,
        MakeDrug,
        Touch,
        SearchItem,
    }

    public enum MinigameGoalType
    {
        SetMaxCount,
        GoalCountUp,
    }

    public enum MinigameResult
    {
        None,
        Success,
        Over,
        Finish,
        Prepare,
    }
}
