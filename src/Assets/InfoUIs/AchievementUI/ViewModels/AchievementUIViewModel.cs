using UniRx;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;


namespace Welravia
{
    public class AchievementUIViewModel : AchievementUIViewModelBase 
    {
        public AchievementUIViewModel (uFrame.Kernel.IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
