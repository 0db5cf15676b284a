/*
 * Concrete level selection debug view model; it only passes the event aggregator to
 * LevelSelectionDebugUIViewModelBase.
 */
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;

namespace Welravia
{
    public class LevelSelectionDebugUIViewModel : LevelSelectionDebugUIViewModelBase
    {
        public LevelSelectionDebugUIViewModel(IEventAggregator aggregator) : base(aggregator) { }
    }
}
