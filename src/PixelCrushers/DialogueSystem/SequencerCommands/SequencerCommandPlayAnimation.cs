/*
 * Plays a clip directly on a character's SmoothMoves BoneAnimation. Update then checks every frame
 * whether that clip is still playing and stops once it is not. The name is looked up as given,
 * with no "Player" substitution.
 */
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands{
	public class SequencerCommandPlayAnimation : SequencerCommand {

        SmoothMoves.BoneAnimation anim;

        string clipName;

		// Use this for initialization
		public void Start () {
			Debug.Log ("[PlayAnimation]");

			string characterName = GetParameter (0);
			clipName = GetParameter (1);
			Debug.LogFormat ("CharacterName : {0}, clipName : {1}", characterName, clipName);

			GameObject character = MMTools.GetObject (Welravia.ObjectType.Character, characterName);
			if(character == null) {
				Debug.LogError ("character not exist : " + characterName);
				Stop ();
				return;
			}

            anim = character.GetComponentInChildren<SmoothMoves.BoneAnimation>();
			if(anim == null) {
				Debug.LogError("no BoneAnimation component : " + character);
				Stop ();
				return;
			}

            anim.Play(clipName);
		}


		/// <summary>
		/// The end is detected by polling IsPlaying with the stored clipName, so the clip must
		/// start playing in Start.
		/// </summary>
		public void Update(){
            if (!anim.IsPlaying(clipName))
            {
				Debug.Log ("PlayAnimation End");
				Stop ();
			}
		}
	}
}
