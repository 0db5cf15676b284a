/*
 * Passes an animation name to a character's CharacterAutoAction.SetWalkAnimation and ends in the
 * same frame. "Player" is first resolved to the Lua actor field CharacterType.
 */
using UnityEngine;
using UnityEngine.Events;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands{

    public class SequencerCommandCharacterWalkAnimation : SequencerCommand {

        string _characterName;

		// Use this for initialization
		public void Start () {
			Debug.Log ("CharacterWalkAnimation");
			_characterName = GetParameter (0);
			string animName = GetParameter (1);

			string canSkip = GetParameter (2);

			Debug.LogFormat ("CharacterName : {0}, clipName : {1}, canSkip : {2}", _characterName, animName, canSkip);

			//주인공일 경우 캐릭터 닉네임을 DS로 받아온 직업 키워드로 변경
			if(string.Equals(_characterName, "Player"))
			{
				_characterName = DialogueLua.GetActorField ("Player", "CharacterType").AsString;
				Debug.Log ("real characterName : " + _characterName);
			}

			GameObject character = MMTools.GetObject (ObjectType.Character, _characterName);
			if(character == null) {
				Debug.LogError ("character not exist : " + _characterName);
				Stop ();
				return;
			}

			CharacterAutoAction cAction = character.GetComponentInChildren<CharacterAutoAction> ();
			if(cAction == null) {
				Debug.LogError("no BoneAnimation component : " + character);
				Stop ();
				return;
			}

			// Unlike CharacterAnimation, this waits on no end flag; the command stops right after
			// the call.
			cAction.SetWalkAnimation (animName);
            Stop();
			return;
		}
	}
}
