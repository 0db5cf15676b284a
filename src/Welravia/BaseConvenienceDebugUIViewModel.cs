/*
 * The concrete convenience debug UI view model; it forwards the aggregator and adds nothing else.
 */
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;

namespace Welravia
{
    public class BaseConvenienceDebugUIViewModel : BaseConvenienceDebugUIViewModelBase
    {
        public BaseConvenienceDebugUIViewModel(IEventAggregator aggregator) : base(aggregator) { }
    }
}
