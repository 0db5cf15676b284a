/*
 * View-model command whose Argument holds an ObjectStatus, kept in a plain backing field.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class SetObjectStatusCommand : ViewModelCommand
    {
        private ObjectStatus _Argument;
        public ObjectStatus Argument
        {
            get { return _Argument; }
            set { _Argument = value; }
        }
    }
}
