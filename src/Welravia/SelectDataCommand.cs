/*
 * Payload-free view-model command; its constructor takes no arguments and does nothing.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class SelectDataCommand : ViewModelCommand
	{
        public SelectDataCommand() { }
	}
}
