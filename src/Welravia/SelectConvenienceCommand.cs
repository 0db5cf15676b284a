/*
 * Payload-free view-model command; its empty constructor matches the default one.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class SelectConvenienceCommand : ViewModelCommand
	{
        public SelectConvenienceCommand() { }
	}
}
