/*
 * Concrete character journal item view model adding nothing; its values, Bind requirement and
 * serialization all come from its base.
 */
using UniRx;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Services;


namespace Welravia
{
    public class CharacterJournalItemViewModel : CharacterJournalItemViewModelBase 
    {
        public CharacterJournalItemViewModel (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
