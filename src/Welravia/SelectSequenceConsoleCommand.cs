/*
 * Payload-free view-model command; its explicit parameterless constructor does nothing.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class SelectSequenceConsoleCommand : ViewModelCommand
	{
        public SelectSequenceConsoleCommand() { }
	}
}
