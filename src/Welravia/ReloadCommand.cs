/*
 * ViewModelCommand subclass that declares nothing beyond its parameterless constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class ReloadCommand : ViewModelCommand
	{
        public ReloadCommand() { }
	}
}
