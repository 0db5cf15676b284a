/*
 * Event tile view model pair over BaseEventTileViewModel. Unlike the UI view models, the base
 * class overrides only Bind, which just calls the parent, and the concrete class only forwards the
 * aggregator.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class EventTileViewModelBase : BaseEventTileViewModel
    {
        
        public EventTileViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
        }
    }
    
    public class EventTileViewModel : EventTileViewModelBase
    {
        
        public EventTileViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
