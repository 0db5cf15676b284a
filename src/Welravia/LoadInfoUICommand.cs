/*
 * Plain class, not derived from ViewModelCommand, that carries no data.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class LoadInfoUICommand
	{
        public LoadInfoUICommand() { }
	}
}
