/*
 * Queues a promotion popup to be shown later rather than now, and only when no ending has been
 * reached. It publishes an AddActionToNormalStatusActionCommand whose action, when run, publishes
 * the promotion UI command with the never-show-again option hidden.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandShowOperaPromotionUI : MMSequencerCommand
    {
        public void Start()
        {
            Debug.Log("ShowOperaPromotionUI");
            // If one or more endings have been reached, nothing is queued.
            if(MMTools.GetEndingCount() >= 1)
            {
                Stop();
                return;
            }
            
            var info = new NormalStatusActionInfo()
            {
                NormalStatusActionType = NormalStatusActionType.KickstarterPopup,
                Action = () =>
                {
                    Publish(new ShowOperaPromotionUICommand() { HideNeverShowAgainOption = true });
                }
            };
            Publish(new AddActionToNormalStatusActionCommand() { NormalStatusActionInfo = info });
            Debug.Log("ShowOperaPromotionUI End");
            Stop();
        }
    }
}
