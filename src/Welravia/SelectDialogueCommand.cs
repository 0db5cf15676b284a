/*
 * View-model command carrying no data; its explicit constructor is empty.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class SelectDialogueCommand : ViewModelCommand
	{
        public SelectDialogueCommand() { }
	}
}
