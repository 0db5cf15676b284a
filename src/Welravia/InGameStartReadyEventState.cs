/*
 * Declares the two in-game start-ready event states, Start and End, valued 0 and 1.
 */
namespace Welravia
{
    public enum InGameStartReadyEventState
    {
        Start,
        End,
    }
}
