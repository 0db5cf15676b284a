/*
 * Moves the camera to a named object and holds it there. The path depends on
 * CameraMoveController.tweenCamTest: the tween path ends through its completion callback, and the
 * other path polls focusMoveEnd. A missing controller or target logs, then calls Stop so the
 * sequence continues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands{

	public class SequencerCommandCameraFixAt : SequencerCommand {

		CameraMoveController _camMover;

		// Use this for initialization
		public void Start () {
			Debug.Log ("CameraFixAt");
			_camMover = Camera.main.GetComponent<CameraMoveController> ();
			if (_camMover == null) {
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
			// A zero or negative duration becomes 1 second.
			if (time < float.Epsilon)
				time = 1f;

			Vector3 objPos = obj.transform.position;
            if(_camMover.tweenCamTest){
                // Only x and y come from the target; the camera keeps its own z.
                Vector3 moveTo = new Vector3(objPos.x, objPos.y, _camMover.transform.position.z);
                var dis = Vector2.Distance(_camMover.transform.position, objPos);
                // Vector2.Distance ignores z. A camera at (0,0) and a target at (6,8) with time 2
                // give distance 10 and pass 5.
                var mt = dis / time;
                _camMover.TweenCameraMove(moveTo, mt, () =>{ Stop();});
            }
			else{
			    _camMover.CameraFix (objPos.x, objPos.y, time);
			    StartCoroutine (WaitFxEnd ());
			}
		}


		IEnumerator WaitFxEnd(){
			while(!_camMover.focusMoveEnd){
				yield return null;
			}
			Debug.Log ("CameraMove End");
			Stop ();
		}


		public void OnDestroy(){
		}
	}
}
