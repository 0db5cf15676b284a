/*
 * View-model command carrying a Unity GameObject in Argument. Argument stays null until a sender
 * assigns one.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class SetupObjectCommand : ViewModelCommand
    {
        private UnityEngine.GameObject _Argument;
        public UnityEngine.GameObject Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }
    }
}
