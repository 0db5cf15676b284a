/*
 * View model command naming one illustration to unlock by its IllustID string.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class UnlockIllustCommand : ViewModelCommand
    {
        private string _IllustID;
        public string IllustID
        {
            get { return _IllustID; }
            set { _IllustID = value; }
        }
    }
}
