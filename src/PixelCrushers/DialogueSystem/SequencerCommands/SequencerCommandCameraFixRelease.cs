/*
 * Releases a fixed camera through the tween or non-tween call and stops at once, without waiting
 * for the camera to settle.
 */
using UnityEngine;
using UnityEngine.Events;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands{
	public class SequencerCommandCameraFixRelease : SequencerCommand {

		CameraMoveController _camMover;

		// Use this for initialization
		public void Start () {
			_camMover = Camera.main.GetComponent<CameraMoveController> ();
			if (_camMover == null) {
				Debug.LogError ("can't find camera move component");
				Stop ();
				return;
			}

            if(_camMover.tweenCamTest)
            {
                _camMover.TweenCameraMoveReturn();
            }
            else
            {
			    _camMover.CameraFixRelease ();
            }
			Stop ();
		}
	}
}
