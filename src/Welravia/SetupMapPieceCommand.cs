/*
 * ViewModelCommand subclass that adds no fields or behaviour of its own.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class SetupMapPieceCommand : ViewModelCommand
	{
        public SetupMapPieceCommand() { }
	}
}
