/*
 * Data-free ViewModelCommand; ExecuteLoadAchievementItems creates a new one on every call.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class LoadAchievementItemsCommand : ViewModelCommand
	{
        public LoadAchievementItemsCommand() { }
	}
}
