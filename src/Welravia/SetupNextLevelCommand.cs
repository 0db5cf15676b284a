/*
 * View-model command with no payload beyond what ViewModelCommand defines.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class SetupNextLevelCommand : ViewModelCommand
    {
    }
}
