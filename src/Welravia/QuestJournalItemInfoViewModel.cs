/*
 * A concrete quest journal detail view model that adds nothing to its generated base and only
 * passes the event aggregator through.
 */
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.Services;


namespace Welravia
{
    public class QuestJournalItemInfoViewModel : Welravia.QuestJournalItemInfoViewModelBase
    {
        public QuestJournalItemInfoViewModel(uFrame.Kernel.IEventAggregator aggregator)
            : base(aggregator)
        {
        }
    }
}
