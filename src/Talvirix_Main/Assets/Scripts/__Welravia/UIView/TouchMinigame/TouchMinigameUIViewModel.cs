using UniRx;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.IOC;
using Welravia;using Lunari.Tile.View;using Lunari.Tile;using RoomInfo = Welravia.RoomInfo;namespace Welravia
{
    public class TouchMinigameUIViewModel : TouchMinigameUIViewModelBase
    {
        public TouchMinigameUIViewModel(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }
    }
}
