/*
 * NPC view model pair on BaseNPCViewModel. The base class's Bind only defers to its parent, and
 * the concrete class only forwards the aggregator, so neither adds state or commands.
 */
namespace Welravia
{
    using UnityEngine;
    
    
    public class NPCViewModelBase : BaseNPCViewModel
    {
        
        public NPCViewModelBase(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
        }
    }
    
    public class NPCViewModel : NPCViewModelBase
    {
        
        public NPCViewModel(uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
