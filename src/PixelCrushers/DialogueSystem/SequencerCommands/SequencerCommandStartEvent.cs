/*
 * Starts another conversation as an event from within a sequence. Start checks the master database
 * for the named conversation. It then publishes FindValidConversationCommand with itself as
 * Sender, so a handler can fill ConversationInfo through IConversationTrigger. If that was filled,
 * it publishes StartEventCommand with no popup. It stops in every path.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine.SceneManagement;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandStartEvent : MMSequencerCommand, IConversationTrigger
    {
        public ConversationInfo ConversationInfo { get; set; }

        public void Start()
        {
            Debug.Log("[StartEvent]");
            string confsID = GetParameter(0);
            
            Debug.Log("eventName : " + confsID);
            var conversation = DialogueManager.MasterDatabase.GetConversation(confsID);
            if (conversation == null)
            {
                Debug.LogError("Could not be found event : " + confsID);
                Stop();
                return;
            }
            
            Publish(new FindValidConversationCommand()
            {
                AvailableConversationList = confsID,
                Sender = this
            });

            // ConversationInfo is read right after publishing, so only a handler that sets it
            // during Publish takes effect.
            if (ConversationInfo != null)
            {
                Publish(new StartEventCommand()
                {
                    ConversationInfo = ConversationInfo,
                    NoPopup = true
                });
            }
            else
            {
                Debug.Log("No valid event");
            }

            Debug.Log("StartEvent - End");
            Stop();
        }
    }
}
