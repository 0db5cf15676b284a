/*
 * A payload-free view-model command that adds nothing to ViewModelCommand.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class SelectCreditCommand : ViewModelCommand
    {
    }
}
