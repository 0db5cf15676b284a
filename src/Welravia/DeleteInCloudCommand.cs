/*
 * ViewModelCommand subclass with no members of its own beyond a constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class DeleteInCloudCommand : ViewModelCommand
    {
        public DeleteInCloudCommand() { }
    }
}
