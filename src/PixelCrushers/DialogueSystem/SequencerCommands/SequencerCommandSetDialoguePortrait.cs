/*
 * Sets the portrait face, and optionally the background, on the dialogue UI for the speaker named
 * in the parameters. It finds the MMDialogueUI in the scene and checks Lua actor fields to decide
 * whether the speaker is the player character. It then calls the PC or NPC setters accordingly
 * before stopping.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandSetDialoguePortrait : SequencerCommand
    {
        /// <summary>
        /// Looked up again with FindObjectOfType on each Start.
        /// </summary>
        MMDialogueUI _dialogueUI;

        public void Start()
        {
            Debug.Log("[SetDialoguePortrait]");

            string speakerName = GetParameter(0);
            string emotionName = GetParameter(1);
            bool blink = GetParameterAsBool(2, false);
            string backgroundName = GetParameter(3);

            _dialogueUI = FindObjectOfType<MMDialogueUI>();

            Debug.Log("sequencer.tag : " + this.Sequencer.tag);
            Debug.Log("sequencer.entrytag : " + this.Sequencer.entrytag);
            Debug.Log("sequencer.entrytagLocal : " + this.Sequencer.entrytaglocal);
            Debug.Log("sequencer.transform.name : " + this.Sequencer.transform.name);

            CharacterType charType = CharacterType.NPC;
            var playerCharacterType = DialogueLua.GetActorField("Player", "CharacterType");
            // The speaker counts as PC when the name equals the Player actor's CharacterType or
            // when the speaker's own IsPlayer field is true. Example: if Player's CharacterType is
            // A, speaker A gets the PC face.
            if (string.Equals(playerCharacterType.AsString, speakerName) ||
                DialogueLua.GetActorField(speakerName, "IsPlayer").AsBool == true)
            {
                charType = CharacterType.PC;
            }
            else
            {
                charType = CharacterType.NPC;
            }
            Debug.LogFormat("speakerName : {0}, emotionName : {1}, backgroundName : {2}, characterType : {3}"
                , speakerName, emotionName, backgroundName, charType);

            if (charType == CharacterType.PC)
            {
                _dialogueUI.SetPortraitFacePC(emotionName);
                // When the fourth parameter is empty or missing, the background setter is not
                // called.
                if (!string.IsNullOrEmpty(backgroundName))
                {
                    _dialogueUI.SetPortraitBackgroundPC(backgroundName);
                }
            }
            else
            {
                _dialogueUI.SetPortraitFaceNPC(emotionName);
                if (!string.IsNullOrEmpty(backgroundName))
                {
                    _dialogueUI.SetPortraitBackgroundNPC(backgroundName);
                }
            }
                
            Debug.Log("SetDialoguePortrait End");

            Stop();
        }
    }
}
