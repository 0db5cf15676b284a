/*
 * View model command with no fields of its own.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class ShowCommand : ViewModelCommand
    {
    }
}
