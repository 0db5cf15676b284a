/*
 * Adds no members, so its JSON handling comes entirely from OpenJournalUICommandBase.
 */
namespace Welravia
{
    public class OpenJournalUICommand : Welravia.OpenJournalUICommandBase
    {

    }
}
