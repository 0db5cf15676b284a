/*
 * ViewModelCommand subclass that adds no fields beyond its empty constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class SetQuestJournalItemSaveDataCommand : ViewModelCommand
    {
        public SetQuestJournalItemSaveDataCommand() { }
    }
}
