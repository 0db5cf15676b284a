/*
 * Data-free ViewModelCommand; ExecuteRestoreAchievementItem creates a fresh one on each call.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class RestoreAchievementItemCommand : ViewModelCommand
	{
        public RestoreAchievementItemCommand() { }
	}
}
