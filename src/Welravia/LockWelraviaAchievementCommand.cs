/*
 * ViewModelCommand naming one achievement by string. AchievementName is null unless it is set, and
 * the command reaches its signal unchanged.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class LockWelraviaAchievementCommand : ViewModelCommand
    {
        private string _AchievementName;

        public LockWelraviaAchievementCommand() { }

        public string AchievementName
        {
            get { return _AchievementName; }
            set { _AchievementName = value; }
        }
    }
}
