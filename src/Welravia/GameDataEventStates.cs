/*
 * Seven state enums for game data events. Most of them hold Ready and Completed, the two reset
 * enums have a single member each, and SaveGameDataEventState has no named members at all.
 */
namespace Welravia
{
    public enum SaveAllDataEventState
    {
        Ready,
        Completed,
    }

    public enum LoadAllDataEventState
    {
        Ready,
        Completed,
    }

    public enum ResetAllDataEventState
    {
        Ready,
        Completed,
    }

    public enum SaveGameDataEventState
    {
    }

    public enum LoadGameDataEventState
    {
        Ready,
        Completed,
    }

    public enum ResetGameDataEventState
    {
        Completed,
    }

    public enum ResetGDEDataEventState
    {
        Reset,
    }
}
