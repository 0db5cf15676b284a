/*
 * Publishes ShowDialogueItemCommand for the item named by the first parameter. It then holds the
 * sequence for a fixed 3 seconds before Stop, however long the display takes.
 */
using System.Collections;
using UnityEngine;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine.UI;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandShowDialogueItem : MMSequencerCommand
    {
        Image _ImgdialogueItem;

        public IEnumerator Start()
        {
            Debug.Log("[ShowDialogueItem]");

            Publish(new ShowDialogueItemCommand()
            {
                dialogueItemName = GetParameter(0)
            });

            yield return new WaitForSeconds(3f);

            Debug.Log("ShowDialogueItem End");
            Stop();
        }
    }
}
