/*
 * Runs the Lua function SetupQuestEventEnding and stops in the same call; its return value is not
 * used.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandSetupQuestEventEnding : SequencerCommand
    {
        public void Start()
        {
            Debug.Log("[SetupQuestEventEnding]");
            Lua.Run("return SetupQuestEventEnding()");

            Debug.Log("SetupQuestEventEnding End");
            Stop();
        }
    }
}
