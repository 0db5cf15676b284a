/*
 * Concrete data debug view model that only forwards the event aggregator.
 */
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;

namespace Welravia
{
    public class DataDebugUIViewModel : DataDebugUIViewModelBase
    {
        public DataDebugUIViewModel(IEventAggregator aggregator) : base(aggregator) { }
    }
}
