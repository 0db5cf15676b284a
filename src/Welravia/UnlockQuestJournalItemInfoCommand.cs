/*
 * ViewModelCommand carrying a quest name, an item info key and two flags, each held in its own
 * field with no checks. Left unset, both strings are null and ShouldShowMessage and ShouldSave are
 * false. A sender must therefore set every value it relies on before dispatching the command.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class UnlockQuestJournalItemInfoCommand : ViewModelCommand
    {
        private string _QuestName;
        private string _ItemInfoGDEKey;
        private bool _ShouldShowMessage;
        private bool _ShouldSave;

        public UnlockQuestJournalItemInfoCommand() { }

        public string QuestName
        {
            get { return _QuestName; }
            set { _QuestName = value; }
        }

        public string ItemInfoGDEKey
        {
            get { return _ItemInfoGDEKey; }
            set { _ItemInfoGDEKey = value; }
        }

        public bool ShouldShowMessage
        {
            get { return _ShouldShowMessage; }
            set { _ShouldShowMessage = value; }
        }

        public bool ShouldSave
        {
            get { return _ShouldSave; }
            set { _ShouldSave = value; }
        }
    }
}
