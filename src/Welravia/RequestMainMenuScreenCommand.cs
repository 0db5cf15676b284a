/*
 * View-model command whose Argument carries a System.Type. Argument stays null unless a sender
 * sets it.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class RequestMainMenuScreenCommand : ViewModelCommand
    {
        private System.Type _Argument;
        public System.Type Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }
    }
}
