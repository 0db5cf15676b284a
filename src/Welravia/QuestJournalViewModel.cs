/*
 * A concrete quest journal screen view model that keeps its generated base unchanged and only
 * forwards the event aggregator.
 */
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.Services;


namespace Welravia
{
    public class QuestJournalViewModel : Welravia.QuestJournalViewModelBase
    {
        public QuestJournalViewModel(uFrame.Kernel.IEventAggregator aggregator)
            : base(aggregator)
        {
        }


    }
}
