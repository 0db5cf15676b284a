using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.Attributes;
using uFrame.IOC;
using uFrame.Kernel.Serialization;
using uFrame.ECS;
using uFrame.MVVM.Services;
using TreeLibrary.ViewModels;


namespace Welravia
{
    public class SharingUIViewModel : Welravia.SharingUIViewModelBase
    {
        public SharingUIViewModel(uFrame.Kernel.IEventAggregator aggregator)
            : base(aggregator)
        {
        }
        

    }
}
