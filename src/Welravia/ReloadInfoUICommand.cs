/*
 * Plain class, not derived from ViewModelCommand, that holds no data.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class ReloadInfoUICommand
	{
        public ReloadInfoUICommand() { }
	}
}
