/*
 * Plain class, not a ViewModelCommand, that carries no data.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class SaveToCloudCommand
	{
        public SaveToCloudCommand() { }
	}
}
