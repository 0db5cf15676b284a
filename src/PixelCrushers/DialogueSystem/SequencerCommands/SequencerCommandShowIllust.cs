using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    /// <summary>
    /// ShowIllust(illustID): shows the illustration in the gallery's popup during a conversation and lasts
    /// until the gallery closes the popup and calls OnSequenceEnd.
    /// </summary>
    public class SequencerCommandShowIllust : MMSequencerCommand
    {
        public void Start()
        {
            string illustID = GetParameter(0);
            Debug.Log("[ShowIllust] " + illustID);

            // Passes itself so the gallery can call OnSequenceEnd later. Start never calls Stop,
            // so the command keeps running until then.
            Publish(new ShowIllustCommand()
            {
                Command = this,
                IllustID = illustID
            });
        }

        public void OnSequenceEnd()
        {
            Debug.Log("ShowIllust End");
            Stop();
        }
    }
}
