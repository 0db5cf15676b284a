/*
 * Concrete find-password minigame view model; it adds nothing and only forwards the event
 * aggregator to its base.
 */
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;


namespace Welravia
{
    public class FindPasswordMinigameUIViewModel : Welravia.FindPasswordMinigameUIViewModelBase
    {
        public FindPasswordMinigameUIViewModel(uFrame.Kernel.IEventAggregator aggregator)
            : base(aggregator)
        {
        }
        

    }
}
