/*
 * Concrete minigame UI view model. It only passes the event aggregator on to its base.
 */
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;


namespace Welravia
{
    public class MinigameUIViewModel : Welravia.MinigameUIViewModelBase
    {
        public MinigameUIViewModel(uFrame.Kernel.IEventAggregator aggregator)
            : base(aggregator)
        {
        }
        

    }
}
