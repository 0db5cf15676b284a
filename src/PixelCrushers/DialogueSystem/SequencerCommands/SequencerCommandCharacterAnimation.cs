/*
 * Plays a named animation on a character's CharacterAutoAction a given number of times. The
 * command either ends at once (canSkip) or polls animEnd until the animation finishes. A missing
 * character or component logs and stops, so the sequence is never blocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands{

	public class SequencerCommandCharacterAnimation : SequencerCommand {

		string _characterName;


		// Use this for initialization
		public void Start () {
			Debug.Log ("CharacterAnimation");
			_characterName = GetParameter (0);
			string animName = GetParameter (1);
            int numOfAnimPlay = 1;
            bool canSkip = false;
            // With four or more parameters, parameter 2 is the play count (default 1) and
            // parameter 3 is canSkip.
            if(Parameters.Length > 3)
            {
			    numOfAnimPlay = GetParameterAsInt(2, 1);
			    canSkip = GetParameterAsBool (3);
            }
            else if(Parameters.Length == 3)
            {
                // With exactly three, the third parameter is read by type: (Hero, Attack, true)
                // sets canSkip, and (Hero, Attack, 3) sets the count to 3. With two or fewer
                // parameters, the count is 1 and canSkip is false.
                if(MMTools.IsStringBoolean(GetParameter(2)))
                    canSkip = GetParameterAsBool (2);
                else 
			        numOfAnimPlay = GetParameterAsInt(2, 1);
            }
			Debug.LogFormat ("CharacterName : {0}, animName : {1}, numOfAnimationPlay : {2}, canSkip : {3}", _characterName, animName, numOfAnimPlay, canSkip);

			//주인공일 경우 캐릭터 닉네임을 DS로 받아온 직업 키워드로 변경
			if(string.Equals(_characterName, "Player"))
			{
				// The actor field read here is the Lua actor field "CharacterType".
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

			cAction.PlayAnimation (animName, numOfAnimPlay, false);

			// When canSkip is set, the sequence moves on while the animation keeps playing.
			if(canSkip){
				Debug.Log ("CharacterAnimation End : " + _characterName);
				Stop ();
			}
			else{
				StartCoroutine (WaitAnimEnd(cAction));
			}
		}


		IEnumerator WaitAnimEnd(CharacterAutoAction anim){
			while(anim.animEnd == false){
				yield return null;
			}

			Debug.Log ("CharacterAnimation End : " + _characterName);
			Stop ();
		}
	}
}
