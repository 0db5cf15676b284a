/*
 * Concrete sequence console debug view model that only forwards its event aggregator to its base.
 */
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;

namespace Welravia
{
    public class SequenceConsoleDebugUIViewModel : SequenceConsoleDebugUIViewModelBase
    {
        public SequenceConsoleDebugUIViewModel(IEventAggregator aggregator) : base(aggregator) { }
    }
}
