/*
 * Portal controller: after the shared object setup, it rebuilds the portal's list of destination
 * levels, and on each refresh it copies the IsUnlocked actor field into the view model. The base
 * SetupObject ends by calling the virtual Refresh, so one setup first reads the status and the
 * unlock flag, then rebuilds the level list.
 */
using PixelCrushers.DialogueSystem;
using uFrame.MVVM;
using UnityEngine;

namespace Welravia
{
    public class BasePortalController : BasePortalControllerBase
    {
        public BasePortalController()
        {
        }

        public override void SetupObject(BaseObjectViewModel viewModel, GameObject arg)
        {
            base.SetupObject(viewModel, arg);

            var portal = viewModel as BasePortalViewModel;
            if (portal != null)
            {
                SetupNextLevel(portal);
            }
        }

        /// <summary>
        /// A portal also reads whether it is open (actor field "IsUnlocked", kept by the view).
        /// </summary>
        public override void Refresh(BaseObjectViewModel viewModel)
        {
            base.Refresh(viewModel);

            var portal = viewModel as BasePortalViewModel;
            // The unlock flag is looked up by the plain object name, not through GetNameInDB.
            if (portal == null || string.IsNullOrEmpty(portal.Name))
            {
                return;
            }

            var isUnlocked = DialogueLua.GetActorField(portal.Name, "IsUnlocked");
            if (isUnlocked.HasReturnValue)
            {
                portal.IsUnlocked = isUnlocked.AsBool;
            }
        }

        /// <summary>
        /// The levels the portal leads to: the level names in LevelParameter, separated by commas.
        /// </summary>
        public override void SetupNextLevel(BasePortalViewModel viewModel)
        {
            base.SetupNextLevel(viewModel);

            // Clearing first means a repeated setup replaces the list instead of appending to it.
            viewModel.NextLevelCollections.Clear();

            if (string.IsNullOrEmpty(viewModel.LevelParameter))
            {
                Debug.LogWarning("LevelParameter is empty : " + viewModel.Name);
                return;
            }

            // Example: "Town, ,Cave" splits into three parts; trimming empties the middle one,
            // which is skipped, so only Town and Cave become LevelInfo entries.
            foreach (var levelName in viewModel.LevelParameter.Split(','))
            {
                var trimmed = levelName.Trim();
                if (!string.IsNullOrEmpty(trimmed))
                {
                    viewModel.NextLevelCollections.Add(new LevelInfo(trimmed));
                }
            }
        }

        protected override ObjectType GetObjectType(BaseObjectViewModel viewModel)
        {
            return ObjectType.Portal;
        }
    }
}
