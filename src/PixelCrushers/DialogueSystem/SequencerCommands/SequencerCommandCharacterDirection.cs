/*
 * Turns a character to a direction index through CharacterAutoAction.SetDirection and ends at
 * once. An out-of-range index, a missing character or a missing component logs an error and still
 * stops.
 */
using UnityEngine;
using UnityEngine.Events;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands{
	public class SequencerCommandCharacterDirection : SequencerCommand {

		public void Start () {
			Debug.Log ("[CharacterDirection]");

			string characterName = GetParameter (0);
			int directionIndex = GetParameterAsInt (1);

			Debug.LogFormat ("characterName : {0}, directionIndex : {1}", characterName, directionIndex);

			// The range is checked before the scene lookup: only indices 0 through 7 pass.
			if (directionIndex < 0 || directionIndex > 7) {
				Debug.LogError ("wrong direction input : " + directionIndex);

				Debug.Log ("CharacterDirection End");
				Stop ();
				return;
			}

			GameObject character = MMTools.GetObject (ObjectType.Character, characterName);
			if(character == null) {
				Debug.LogError ("character not exist : " + characterName);

				Debug.Log ("CharacterDirection End");
				Stop ();
				return;
			}

			CharacterAutoAction autoAction = character.GetComponentInChildren<CharacterAutoAction> ();
			if (autoAction == null) {
				Debug.LogError ("no CharacterAutoAction component : " + characterName);

				Debug.Log ("CharacterDirection End");
				Stop ();
				return;
			}

			autoAction.SetDirection (directionIndex);

			Debug.Log ("CharacterDirection End");
			Stop ();
		}
	}
}
