/*
 * View-model command with no fields; its declared constructor is empty.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class SelectLuaConsoleCommand : ViewModelCommand
	{
        public SelectLuaConsoleCommand() { }
	}
}
