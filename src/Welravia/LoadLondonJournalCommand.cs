/*
 * Plain class with no base type and only a parameterless constructor.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class LoadLondonJournalCommand
	{
        public LoadLondonJournalCommand() { }
	}
}
