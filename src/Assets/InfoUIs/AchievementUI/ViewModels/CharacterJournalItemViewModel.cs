using UniRx;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;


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
