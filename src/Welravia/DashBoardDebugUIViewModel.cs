/*
 * Concrete dashboard debug view model that only passes the event aggregator to its base.
 */
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;

namespace Welravia
{
    public class DashBoardDebugUIViewModel : DashBoardDebugUIViewModelBase
    {
        public DashBoardDebugUIViewModel(IEventAggregator aggregator) : base(aggregator) { }
    }
}
