/*
 * ViewModelCommand subclass that declares nothing beyond its empty constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class SaveCommand : ViewModelCommand
	{
        public SaveCommand() { }
	}
}
