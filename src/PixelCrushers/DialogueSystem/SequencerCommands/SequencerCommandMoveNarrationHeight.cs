/*
 * Publishes a MoveNarrationHeightCommand carrying the first parameter as a float height, which is
 * 0 when missing, and stops immediately.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine.UI;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandMoveNarrationHeight : MMSequencerCommand
    {
        public void Start()
        {
            Debug.Log("[MoveNarrationHeight]");
            float height = GetParameterAsFloat(0, 0);

            Publish(new MoveNarrationHeightCommand() { height = height }); 
            Stop();
        }
    }
}
