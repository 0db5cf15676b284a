/*
 * Shakes the camera using values X and Y, a delay (parameter 2) and a time (parameter 3). Both
 * paths then poll shakeEnd, and the tween path also passes Stop as its completion callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands{

	public class SequencerCommandCameraShake : SequencerCommand {

		CameraMoveController _camMover;

		// Use this for initialization
		public void Start () {
			Debug.Log ("CameraShake");
			_camMover = Camera.main.GetComponent<CameraMoveController> ();

			float valueX = GetParameterAsFloat (0);
			float valueY = GetParameterAsFloat (1);
			float delay = GetParameterAsFloat (2);
			// Here the delay is clamped to 1 second when it is zero or negative; the time is not.
			if (delay < float.Epsilon)
				delay = 1f;
			float time = GetParameterAsFloat (3);

            if(_camMover.tweenCamTest)
            {
			    _camMover.TweenCameraShake(new Vector2(valueX, valueY), delay, time, () =>{ Stop(); });
            }
            else 
            {
                _camMover.CameraShaking (valueX, valueY, delay, time);
            }
            StartCoroutine (WaitFxEnd ());
		}

		IEnumerator WaitFxEnd(){
			while(!_camMover.shakeEnd){
				yield return null;
			}
			Debug.Log ("CameraShake End");
			Stop ();
		}
	}
}
