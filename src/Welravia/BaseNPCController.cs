using PixelCrushers.DialogueSystem;
using uFrame.MVVM;
using UnityEngine;

namespace Welravia
{
    public class BaseNPCController : BaseNPCControllerBase
    {
        public BaseNPCController()
        {
        }

        /// <summary>
        /// An NPC is the actor of its name: one that took another character's place (a swap with the player renames
        /// it) reads that character's state.
        /// </summary>
        public override void Refresh(BaseObjectViewModel viewModel)
        {
            var npc = viewModel as BaseNPCViewModel;

            // Name is copied to NameInDB only when it is set and differs. NameInDB must also be
            // empty, or the dialogue database must hold an actor named Name; otherwise the
            // previous lookup name is kept.
            if (npc != null && !string.IsNullOrEmpty(npc.Name) && !string.Equals(npc.NameInDB, npc.Name)
                && (string.IsNullOrEmpty(npc.NameInDB) || DialogueManager.MasterDatabase.GetActor(npc.Name) != null))
            {
                npc.NameInDB = npc.Name;
            }

            base.Refresh(viewModel);
        }
    }
}
