/*
 * Adds no state of its own. Both classes only pass the aggregator, and Bind, through to
 * BaseObjectViewModel, so an item has exactly the object's properties and commands.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class BaseItemViewModelBase : BaseObjectViewModel
    {
        
        public BaseItemViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
        }
    }
    
    public class BaseItemViewModel : BaseItemViewModelBase
    {
        
        public BaseItemViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
