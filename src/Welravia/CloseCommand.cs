/*
 * A view model command that carries nothing beyond what ViewModelCommand defines.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class CloseCommand : ViewModelCommand
    {
    }
}
