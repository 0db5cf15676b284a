/*
 * ViewModelCommand carrying a single string, QuestMainName, which stays null until a sender
 * assigns it.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class RunTimeShiftCommand : ViewModelCommand
    {
        private string _QuestMainName;

        public RunTimeShiftCommand() { }

        public string QuestMainName
        {
            get { return _QuestMainName; }
            set { _QuestMainName = value; }
        }
    }
}
