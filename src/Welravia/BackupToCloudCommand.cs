/*
 * ViewModelCommand subclass declaring no members of its own beyond a constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class BackupToCloudCommand : ViewModelCommand
    {
        public BackupToCloudCommand() { }
    }
}
