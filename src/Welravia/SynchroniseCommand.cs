/*
 * ViewModelCommand carrying one SyncMode Argument; if left unset, it holds default(SyncMode).
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
	public class SynchroniseCommand : ViewModelCommand
	{
        public SynchroniseCommand() { }

		private SyncMode _Argument;

		public SyncMode Argument
		{
			get { return _Argument; }
			set { _Argument = value; }
		}

	}
}
