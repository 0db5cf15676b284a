/*
 * Concrete dialogue debug view model that only forwards the event aggregator.
 */
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;

namespace Welravia
{
    public class DialogueDebugUIViewModel : DialogueDebugUIViewModelBase
    {
        public DialogueDebugUIViewModel(IEventAggregator aggregator) : base(aggregator) { }
    }
}
