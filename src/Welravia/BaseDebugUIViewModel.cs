/*
 * The concrete debug UI view model; it only forwards the aggregator to its base.
 */
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;

namespace Welravia
{
    public class BaseDebugUIViewModel : BaseDebugUIViewModelBase
    {
        public BaseDebugUIViewModel(IEventAggregator aggregator) : base(aggregator) { }
    }
}
