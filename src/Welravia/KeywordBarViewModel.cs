/*
 * Concrete keyword bar view model; all its properties, binding and serialization come from
 * KeywordBarViewModelBase.
 */
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;


namespace Welravia
{
    public class KeywordBarViewModel : Welravia.KeywordBarViewModelBase
    {
        public KeywordBarViewModel(uFrame.Kernel.IEventAggregator aggregator)
            : base(aggregator)
        {
        }
        

    }
}
