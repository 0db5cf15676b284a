/*
 * Plain class with no base type and no members besides its constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class RenewFromGameDataCommand
	{
        public RenewFromGameDataCommand() { }
	}
}
