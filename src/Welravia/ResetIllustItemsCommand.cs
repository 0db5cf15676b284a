/*
 * View model command carrying no payload of its own.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class ResetIllustItemsCommand : ViewModelCommand
    {
    
    }
}
