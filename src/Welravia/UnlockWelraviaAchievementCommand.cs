/*
 * Value-type command that implements IViewModelCommand directly, so every pass to Execute or
 * OnNext copies it. Sender and AchievementName start out null.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public struct UnlockWelraviaAchievementCommand : IViewModelCommand
    {
        private string _AchievementName;
        private ViewModel _Sender;

        public string AchievementName
        {
            get { return _AchievementName; }
            set { _AchievementName = value; }
        }

        public ViewModel Sender
        {
            get { return _Sender; }
            set { _Sender = value; }
        }
    }
}
