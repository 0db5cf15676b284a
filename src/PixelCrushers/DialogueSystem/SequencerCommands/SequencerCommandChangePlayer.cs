/*
 * Switches the player character to the FellowName given as the first parameter. When the player
 * already has that type, nothing is sent and the command stops at once. Otherwise it executes
 * SetPlayerCharacterTypeCommand on the base player and waits one second before Stop.
 */
using System.Collections;
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandChangePlayer : MMSequencerCommand
    {
        public IEnumerator Start()
        {
            Debug.Log("[ChangePlayer]");
            Debug.Log("targetName : " + GetParameter(0));

            FellowName destCharType = MMTools.ConvertStringToEnum<FellowName>(GetParameter(0));
            if (MMTools.Player.BasePlayer.CharacterType != destCharType)
            {
                MMTools.Player.BasePlayer.Execute(new SetPlayerCharacterTypeCommand()
                {
                    CharacterType = destCharType
                });
                yield return new WaitForSeconds(1);
            }
            
            Debug.Log("ChangePlayer End");
            Stop();
        }
    }
}
