using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.Attributes;
using uFrame.IOC;
using uFrame.Kernel.Serialization;
using uFrame.ECS;
using uFrame.MVVM.Services;
using TreeLibrary.ViewModels;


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
