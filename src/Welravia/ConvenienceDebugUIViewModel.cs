/*
 * Concrete view model for the debug panel; it adds nothing and passes the event aggregator to its
 * base.
 */
using uFrame.MVVM.ViewModels;
using UnityEngine.Events;
using uFrame.Kernel;
using UnityEngine.SceneManagement;
using uFrame.Kernel.Serialization;
using uFrame.IOC;

namespace Welravia
{
    public class ConvenienceDebugUIViewModel : ConvenienceDebugUIViewModelBase
    {
        public ConvenienceDebugUIViewModel(IEventAggregator aggregator) : base(aggregator) { }
    }
}
