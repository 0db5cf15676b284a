/*
 * Moves the camera to a named object after an optional delay (parameter 3). The tween path ends
 * through a callback, and the other path polls focusMoveEnd. The duration passes through as given,
 * not converted by distance as in CameraFixAt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands{

	public class SequencerCommandCameraMove : SequencerCommand {

		CameraMoveController _cmc;

		// Use this for initialization
		public void Start () {
			Debug.Log ("CameraMove");
			_cmc = Camera.main.GetComponent<CameraMoveController> ();
			if (_cmc == null) {
				Debug.LogError ("can't find camera move component");
				Stop ();
				return;
			}

			ObjectType objType = MMTools.ConvertStringToEnum<ObjectType>(GetParameter (0));
			string objName = GetParameter (1);
			GameObject obj = MMTools.GetObject (objType, objName);
			if (obj == null) {
				Debug.LogError ("can't find target object");
				Stop ();
				return;
			}

			float time = GetParameterAsFloat (2);
			// A zero or negative duration becomes 1 second. The delay is not clamped.
			if (time < float.Epsilon)
				time = 1f;
			float delay = GetParameterAsFloat (3);

			Vector3 objPos = obj.transform.position;
			
			if(_cmc.tweenCamTest){
                Vector3 moveTo = new Vector3(objPos.x, objPos.y, _cmc.transform.position.z);
                // The camera keeps its own z; only the target's x and y are used.
                _cmc.TweenCameraMoveRound(moveTo, time, delay, () =>{ Stop();});
			}
			else{
			    _cmc.CameraFocusMove(objPos.x, objPos.y, time, delay);
			    StartCoroutine (WaitFxEnd ());
			}
		}


		IEnumerator WaitFxEnd(){
			while(!_cmc.focusMoveEnd){
				yield return null;
			}
			Debug.Log ("CameraMove End");
			Stop ();
		}

		public void OnDestroy(){
		}
	}
}
