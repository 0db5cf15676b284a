/*
 * ViewModelCommand subclass that declares nothing beyond its parameterless constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class ShowDirectlyCommand : ViewModelCommand
	{
        public ShowDirectlyCommand() { }
	}
}
