/*
 * Declares an enum of four values, Achievement to WorldGroup, numbered 0 to 3.
 */
namespace Welravia
{
    public enum GameMessageType
    {
        Achievement,
        QuestJournal,
        LevelGroup,
        WorldGroup,
    }
}
