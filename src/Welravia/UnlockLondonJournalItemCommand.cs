/*
 * ViewModelCommand carrying one string key, ItemGDEKey, which remains null unless the sender
 * assigns it.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class UnlockLondonJournalItemCommand : ViewModelCommand
    {
        private string _ItemGDEKey;

        public UnlockLondonJournalItemCommand() { }

        public string ItemGDEKey
        {
            get { return _ItemGDEKey; }
            set { _ItemGDEKey = value; }
        }
    }
}
