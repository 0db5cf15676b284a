/*
 * Action that publishes one command asking for the password minigame popup, then succeeds. A hint
 * item sends its hint type and key. Anything else sends the type "Lock" with an empty key.
 * OnBehaviorComplete clears all three shared inputs.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using Welravia;
using uFrame.Kernel;

namespace BehaviorDesigner.Runtime.Tasks.DialugeSystem
{
    [TaskCategory("Welravia/Minigame"), TaskDescription("publish command that shows password hint popup or lock popup")]
    public class ShowFindPasswordPopup : Action
    {
        [Tooltip("gdeKey = UttersonsMansion_Bible in Local_Password_UttersonsMansion_Bible")]
        public SharedString gdeKey;
        [Tooltip("hintType = what kind of background this hint has? pick one in Book, Memo and WoodBoard.")]
        public SharedString hintType;
        [Tooltip("If it is hint item, then it shows hint popup. Otherwise it shows lock popup.")]
        public SharedBool isHintItem;
        /// <summary>
        /// Created once in OnAwake and reused for every publish, with its fields overwritten each
        /// time.
        /// </summary>
        ShowPasswordMiniGamePopupCommand cmd;

        public override void OnAwake()
        {
            cmd = new ShowPasswordMiniGamePopupCommand();
        }

        public override TaskStatus OnUpdate()
        {
            if (isHintItem.Value)
            {
                cmd.hintType = hintType.Value;
                cmd.gdeKey = gdeKey.Value;
            }
            else
            {
                // The lock popup ignores the hintType and gdeKey inputs.
                cmd.hintType = "Lock";
                cmd.gdeKey = string.Empty;
            }

            uFrameKernel.EventAggregator.Publish<ShowPasswordMiniGamePopupCommand>(cmd);
            return TaskStatus.Success;
        }

        public override void OnBehaviorComplete()
        {
            // These are cleared even when the shared variables come from the tree, so later
            // readers see empty values and false.
            hintType.Value = string.Empty;
            gdeKey.Value = string.Empty;
            isHintItem.Value = false;
        }
    }
}
