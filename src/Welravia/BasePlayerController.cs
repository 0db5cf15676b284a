using System.Linq;
using PixelCrushers.DialogueSystem;
using uFrame.MVVM;
using UnityEngine;
using UniRx;
using uFrame.Kernel;

namespace Welravia
{
    public class BasePlayerController : BasePlayerControllerBase
    {
        public BasePlayerController()
        {
        }

        /// <summary>
        /// SetPlayerCharacterTypeCommand is also published (a level that starts with another character, the debug
        /// panel): the player becomes that character; with no player yet, the one created next will be.
        /// </summary>
        public override void Setup()
        {
            base.Setup();

            this.OnEvent<SetPlayerCharacterTypeCommand>()
                .Subscribe(command =>
                {
                    // A copy is taken so the loop is not disturbed if the manager's collection
                    // changes during SetPlayerCharacterType.
                    var players = BasePlayerViewModels.ToList();

                    if (players.Count == 0)
                    {
                        // With no player, NotDefined is ignored. Any other character is stored in
                        // the actor field, where Refresh picks it up for the next player created.
                        if (command.CharacterType == FellowName.NotDefined)
                        {
                            return;
                        }

                        DialogueLua.SetActorField("Player", "CharacterType", command.CharacterType.ToString());
                        Publish(new PlayerCharacterChangedEvent { nextPlayerName = command.CharacterType.ToString() });
                        return;
                    }

                    foreach (var player in players)
                    {
                        SetPlayerCharacterType(player, command);
                    }
                });
        }

        /// <summary>
        /// The player is the character named by the actor field "Player.CharacterType".
        /// </summary>
        public override void Refresh(BaseObjectViewModel viewModel)
        {
            var player = viewModel as BasePlayerViewModel;

            FellowName characterType;
            // Applied only when the field parses and is not NotDefined; otherwise the current
            // CharacterType stays. This runs before base.Refresh so the base sees the new values.
            if (player != null && TryGetActorField("Player", "CharacterType", out characterType) && characterType != FellowName.NotDefined)
            {
                player.CharacterType = characterType;
                player.NameInDB = characterType.ToString();
            }

            base.Refresh(viewModel);
        }

        /// <summary>
        /// The player becomes another character. If that character stands in the field, the two swap bodies and
        /// places (it becomes the character the player was); otherwise the player's body becomes the new one's.
        /// The view then writes the new character into "Player.CharacterType" and reads its status and speed.
        /// </summary>
        public override void SetPlayerCharacterType(BasePlayerViewModel viewModel, SetPlayerCharacterTypeCommand arg)
        {
            base.SetPlayerCharacterType(viewModel, arg);

            var next = arg.CharacterType;
            // NotDefined or the current character does nothing, and no PlayerCharacterChangedEvent
            // is published.
            if (next == FellowName.NotDefined || next == viewModel.CharacterType)
            {
                return;
            }

            var nextName = next.ToString();
            // Both lookups match game object names exactly: the player by its model Name, the
            // fellow by the enum member's name.
            var playerObject = FindInField(viewModel.Name);
            var fellowObject = FindInField(nextName);

            if (playerObject != null && fellowObject != null)
            {
                MMTools.SwapCharacter(playerObject, fellowObject);
            }

            // Captured before CharacterType changes, so the check below can tell whether switching
            // characters changed the status.
            var prevStatus = viewModel.ObjectStatus;

            viewModel.CharacterType = next;

            // Before uFrame binding has finished, the view does not write the actor field, so it
            // and NameInDB are set here.
            if (!viewModel.IsUFrameBindingFinished)
            {
                DialogueLua.SetActorField("Player", "CharacterType", nextName);
                viewModel.NameInDB = nextName;
            }

            // the same status does not make the view build the new character's body
            if (playerObject != null && fellowObject == null && playerObject.activeInHierarchy
                && viewModel.ObjectStatus == prevStatus && viewModel.ObjectStatus != ObjectStatus.Status_0)
            {
                var playerView = playerObject.GetComponent<BaseCharacterView>();
                if (playerView != null)
                {
                    // The body name is NameInDB, "_" and the status int minus one. A status with
                    // int value 3 gives the suffix "_2".
                    playerView.SetupCharacter(viewModel.NameInDB + "_" + ((int)viewModel.ObjectStatus - 1));
                }
            }

            Publish(new PlayerCharacterChangedEvent { nextPlayerName = nextName });
        }

        public override void SetObjectStatusWithEffect(BasePlayerViewModel viewModel, ObjectStatus arg)
        {
            base.SetObjectStatusWithEffect(viewModel, arg);

            viewModel.ObjectStatus = arg;
        }

        private GameObject FindInField(string objName)
        {
            if (GameManager == null || string.IsNullOrEmpty(objName))
            {
                return null;
            }

            // First exact, case-sensitive name match wins; null entries are skipped. A null
            // GameManager or an empty name gives null.
            return GameManager.CharacterCollection.FirstOrDefault(a => a != null && string.Equals(a.name, objName));
        }
    }
}
