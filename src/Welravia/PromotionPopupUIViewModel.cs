/*
 * Concrete promotion popup view model: it passes its event aggregator to
 * PromotionPopupUIViewModelBase and adds no members.
 */
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using Welravia;
using uFrame.IOC;
using uFrame.Kernel.Serialization;


namespace Welravia
{
    public class PromotionPopupUIViewModel : Welravia.PromotionPopupUIViewModelBase
    {
        public PromotionPopupUIViewModel(uFrame.Kernel.IEventAggregator aggregator)
            : base(aggregator)
        {
        }
        

    }
}
