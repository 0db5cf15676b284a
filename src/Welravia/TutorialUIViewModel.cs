/*
 * Concrete TutorialUIViewModel that only forwards the event aggregator to TutorialUIViewModelBase.
 */
using UniRx;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using Welravia;namespace Welravia
{
    public class TutorialUIViewModel : TutorialUIViewModelBase
    {
        public TutorialUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
