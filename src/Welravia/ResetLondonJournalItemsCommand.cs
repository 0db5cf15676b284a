/*
 * ViewModelCommand subclass that adds no fields beyond its empty constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class ResetLondonJournalItemsCommand : ViewModelCommand
    {
        public ResetLondonJournalItemsCommand() { }
    }
}
