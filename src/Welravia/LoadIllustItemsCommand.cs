/*
 * A view model command that carries nothing beyond what ViewModelCommand provides.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class LoadIllustItemsCommand : ViewModelCommand
    {
    
    }
}
