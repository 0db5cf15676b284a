/*
 * Data-free ViewModelCommand; ExecuteRestoreCharacterJournal sends a new instance on every call.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class RestoreCharacterJournalCommand : ViewModelCommand
	{
        public RestoreCharacterJournalCommand() { }
	}
}
