/*
 * Payload-free view-model command with an explicit, empty parameterless constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class SelectDashBoardCommand : ViewModelCommand
	{
        public SelectDashBoardCommand() { }
	}
}
