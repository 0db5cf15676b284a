/*
 * Adds no data or commands to BaseObjectViewModel. Bind only calls the base, and
 * BaseEventTileViewModel only forwards the aggregator, so an event tile model holds exactly what a
 * base object model holds.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class BaseEventTileViewModelBase : BaseObjectViewModel
    {
        
        public BaseEventTileViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
        }
    }
    
    public class BaseEventTileViewModel : BaseEventTileViewModelBase
    {
        
        public BaseEventTileViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
