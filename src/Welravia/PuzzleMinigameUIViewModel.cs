/*
 * Concrete puzzle minigame view model: it only forwards its event aggregator to
 * PuzzleMinigameUIViewModelBase and adds nothing else.
 */
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;


namespace Welravia
{
    public class PuzzleMinigameUIViewModel : Welravia.PuzzleMinigameUIViewModelBase
    {
        public PuzzleMinigameUIViewModel(uFrame.Kernel.IEventAggregator aggregator)
            : base(aggregator)
        {
        }
        

    }
}
