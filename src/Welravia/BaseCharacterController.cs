/*
 * Controller for character view models: after the shared object refresh, it copies a positive
 * walking speed from the character's dialogue-database actor into the view model. It resolves the
 * actor name from NameInDB, falling back to the object name, and fixes the object type to
 * Character.
 */
using PixelCrushers.DialogueSystem;
using uFrame.MVVM;
using UnityEngine;

namespace Welravia
{
    public class BaseCharacterController : BaseCharacterControllerBase
    {
        public BaseCharacterController()
        {
        }

        /// <summary>
        /// A character also reads its walking speed (actor field "Speed").
        /// </summary>
        public override void Refresh(BaseObjectViewModel viewModel)
        {
            base.Refresh(viewModel);

            var character = viewModel as BaseCharacterViewModel;
            var nameInDB = GetNameInDB(viewModel);

            // Non-character view models and objects with no actor name keep their current speed.
            if (character == null || string.IsNullOrEmpty(nameInDB))
            {
                return;
            }

            var speed = DialogueLua.GetActorField(nameInDB, "Speed");
            // Only a positive value replaces the speed; a missing, zero or negative field leaves
            // the previous one.
            if (speed.HasReturnValue && speed.AsFloat > 0f)
            {
                character.Speed = speed.AsFloat;
            }
        }

        protected override string GetNameInDB(BaseObjectViewModel viewModel)
        {
            var character = viewModel as BaseCharacterViewModel;

            return character != null && !string.IsNullOrEmpty(character.NameInDB) ? character.NameInDB : viewModel.Name;
        }

        protected override ObjectType GetObjectType(BaseObjectViewModel viewModel)
        {
            return ObjectType.Character;
        }
    }
}
