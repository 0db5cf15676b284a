/*
 * Payload-free view-model command with an empty parameterless constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class SelectLevelSelectionCommand : ViewModelCommand
	{
        public SelectLevelSelectionCommand() { }
	}
}
