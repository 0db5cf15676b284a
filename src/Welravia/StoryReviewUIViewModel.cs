/*
 * A concrete story review screen view model that keeps its generated base unchanged and only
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
    public class StoryReviewUIViewModel : Welravia.StoryReviewUIViewModelBase
    {
        public StoryReviewUIViewModel(uFrame.Kernel.IEventAggregator aggregator)
            : base(aggregator)
        {
        }
        

    }
}
