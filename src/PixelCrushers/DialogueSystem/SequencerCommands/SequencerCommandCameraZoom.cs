/*
 * Zooms the camera to a target size over a duration. The tween path finishes through its callback,
 * and the other path polls zoomEnd each frame before calling Stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands{

	public class SequencerCommandCameraZoom : SequencerCommand {

		CameraMoveController _camMover;

		// Use this for initialization
		public void Start () {
			Debug.Log ("CameraZoom");
			_camMover = Camera.main.GetComponent<CameraMoveController> ();

			float targetSize = GetParameterAsFloat(0);
			float time = GetParameterAsFloat(1);

            if(_camMover.tweenCamTest){
                _camMover.TweenCameraZoom(targetSize, time, () =>{ Stop();});
            }
            else{
			    _camMover.CameraZoom (targetSize, time);
			    StartCoroutine (WaitFxEnd ());
            }
		}

		IEnumerator WaitFxEnd(){
			while(!_camMover.zoomEnd){
				yield return null;
			}
			Debug.Log ("CameraZoom End");
			Stop ();
		}

		public void OnDestroy(){
		}
	}
}
