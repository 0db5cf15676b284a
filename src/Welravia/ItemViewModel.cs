/*
 * Declares the item view model in two layers. ItemViewModelBase only forwards Bind to
 * BaseItemViewModel, and ItemViewModel only passes the event aggregator through its constructor.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class ItemViewModelBase : BaseItemViewModel
    {
        
        public ItemViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
        }
    }
    
    public class ItemViewModel : ItemViewModelBase
    {
        
        public ItemViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
