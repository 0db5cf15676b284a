/*
 * ViewModelCommand subclass that declares nothing beyond an empty constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class LoadQuestJournalItemsCommand : ViewModelCommand
    {
        public LoadQuestJournalItemsCommand() { }
    }
}
