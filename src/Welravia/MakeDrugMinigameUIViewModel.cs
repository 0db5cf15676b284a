/*
 * Concrete view model for the make-drug minigame popup. It adds nothing to its base beyond passing
 * the event aggregator on.
 */
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;


namespace Welravia
{
    public class MakeDrugMinigameUIViewModel : Welravia.MakeDrugMinigameUIViewModelBase
    {
        public MakeDrugMinigameUIViewModel(uFrame.Kernel.IEventAggregator aggregator)
            : base(aggregator)
        {
        }
        

    }
}
