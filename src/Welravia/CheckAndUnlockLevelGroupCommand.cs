/*
 * ViewModelCommand carrying a single bool Argument, which stays false whenever a sender leaves it
 * unset.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class CheckAndUnlockLevelGroupCommand : ViewModelCommand
    {
        public CheckAndUnlockLevelGroupCommand() { }

        private bool _Argument;

        public bool Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }
    }
}
