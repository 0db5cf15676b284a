/*
 * Publishes a ReturnToMainStoryCommand and stops in the same call, leaving the return itself to
 * whichever handler receives it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandReturnToMainStory : MMSequencerCommand
    {
        public void Start()
        {
            Debug.Log("ReturnToMainStory");

            Publish(new ReturnToMainStoryCommand());
            Stop();
        }
    }
}
