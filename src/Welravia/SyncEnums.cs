/*
 * Sync enums. None is 0, the value of any unset field.
 */
namespace Welravia
{
    public enum SyncMode
    {
        None,
        Backup,
    }

    public enum SyncResult
    {
        None,
    }
}
