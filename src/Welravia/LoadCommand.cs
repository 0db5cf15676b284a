/*
 * ViewModelCommand subclass declaring nothing beyond its parameterless constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class LoadCommand : ViewModelCommand
    {
        public LoadCommand() { }
    }
}
