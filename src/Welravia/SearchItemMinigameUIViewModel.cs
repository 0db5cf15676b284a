/*
 * A concrete search-item minigame popup view model that keeps its generated base unchanged and
 * only forwards the event aggregator.
 */
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.Services;


namespace Welravia
{
    public class SearchItemMinigameUIViewModel : Welravia.SearchItemMinigameUIViewModelBase
    {
        public SearchItemMinigameUIViewModel(uFrame.Kernel.IEventAggregator aggregator)
            : base(aggregator)
        {
        }
        

    }
}
