/*
 * View-model command carrying a FellowName in CharacterType, rather than under the Argument name
 * the other commands here use.
 */
using uFrame.MVVM.ViewModels;

namespace Welravia
{
    public class SetPlayerCharacterTypeCommand : ViewModelCommand
    {
        private FellowName _CharacterType;
        public FellowName CharacterType
        {
            get { return _CharacterType; }
            set { _CharacterType = value; }
        }
    }
}
