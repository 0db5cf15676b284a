/*
 * Data-free ViewModelCommand; ExecuteLoadCharacterJournalItems sends a fresh instance on each
 * call.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class LoadCharacterJournalItemsCommand : ViewModelCommand
    {
        public LoadCharacterJournalItemsCommand() { }
    }
}
