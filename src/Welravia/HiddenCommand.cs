/*
 * View model command with no payload of its own.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class HiddenCommand : ViewModelCommand
    {
    }
}
