/*
 * Data-free ViewModelCommand; ExecuteResetAchievementItems sends a new instance on every call.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class ResetAchievementItemsCommand : ViewModelCommand
	{
        public ResetAchievementItemsCommand() { }
	}
}
