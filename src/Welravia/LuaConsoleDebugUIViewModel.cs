/*
 * Concrete Lua console debug view model; it only passes the event aggregator to
 * LuaConsoleDebugUIViewModelBase.
 */
using uFrame.MVVM.ViewModels;
using uFrame.Kernel;

namespace Welravia
{
    public class LuaConsoleDebugUIViewModel : LuaConsoleDebugUIViewModelBase
    {
        public LuaConsoleDebugUIViewModel(IEventAggregator aggregator) : base(aggregator) { }
    }
}
