/*
 * Plain class with no base type and only an empty constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class LoadIllustCommand
	{
        public LoadIllustCommand() { }
	}
}
