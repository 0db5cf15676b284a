/*
 * ViewModelCommand carrying an item key and two flags, with no checks on any of them.
 * CharacterJournalViewModelBase.Execute passes it to its signal exactly as built. Left unset,
 * ItemGDEKey is null and ShouldSave and ShouldShowMessage are false.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class UnlockCharacterJournalItemInfoCommand : ViewModelCommand
    {
        private string _ItemGDEKey;
        private bool _ShouldSave;
        private bool _ShouldShowMessage;

        public UnlockCharacterJournalItemInfoCommand() { }

        public bool ShouldShowMessage
        {
            get { return _ShouldShowMessage; }
            set { _ShouldShowMessage = value; }
        }

        public string ItemGDEKey
        {
            get { return _ItemGDEKey; }
            set { _ItemGDEKey = value; }
        }

        public bool ShouldSave
        {
            get { return _ShouldSave; }
            set { _ShouldSave = value; }
        }
    }
}
