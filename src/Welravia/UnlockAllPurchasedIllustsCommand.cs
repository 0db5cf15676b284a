/*
 * Declares an empty ViewModelCommand subclass that carries no fields of its own.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class UnlockAllPurchasedIllustsCommand : ViewModelCommand
    {
    
    }
}
