/*
 * Concrete HudDebugUI view model; it only passes the event aggregator on to
 * HudDebugUIViewModelBase.
 */
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;

namespace Welravia
{
    public class HudDebugUIViewModel : HudDebugUIViewModelBase
    {
        public HudDebugUIViewModel(IEventAggregator aggregator) : base(aggregator) { }
    }
}
