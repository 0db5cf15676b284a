/*
 * Runs the Lua function SetupDirectionEventEnding and stops in the same call; its return value is
 * not used.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandSetupDirectionEventEnding : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("[SetupDirectionEventEnding]");
            Lua.Run("return SetupDirectionEventEnding()");

            Debug.Log("SetupDirectionEventEnding End");
            Stop();
        }
    }
}
