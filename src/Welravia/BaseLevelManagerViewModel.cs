namespace Welravia { 
    using uFrame.Json;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using UniRx;
    
    
    /// <summary>
    /// Concrete view model; the constructor only forwards the aggregator, so all property setup
    /// happens in the base Bind.
    /// </summary>
    public class BaseLevelManagerViewModel : BaseLevelManagerViewModelBase {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseLevelManagerViewModel"/> class.
        /// </summary>
        /// <param name="aggregator">
        /// The IEventAggregator instance.
        /// </param>
        public BaseLevelManagerViewModel(IEventAggregator aggregator) : 
                base(aggregator) {
        }
    }
}
