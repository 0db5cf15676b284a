/*
 * Plain class, not a ViewModelCommand, holding no data at all.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class LoadFromCloudCommand
    {
        public LoadFromCloudCommand() { }
    }
}
