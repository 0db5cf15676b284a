/*
 * Concrete debug root view model that only forwards the event aggregator.
 */
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;

namespace Welravia
{
    public class DebugUIRootViewModel : DebugUIRootViewModelBase
    {
        public DebugUIRootViewModel(IEventAggregator aggregator) : base(aggregator) { }
    }
}
