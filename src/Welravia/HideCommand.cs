/*
 * Payload-free view model command carrying no data.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class HideCommand : ViewModelCommand
    {
    }
}
