/*
 * Reads a target size and a duration, starts FocusFade on the main camera's CameraFilter, and
 * polls fadeEnd each frame before stopping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands{

	public class SequencerCommandCameraFocus : SequencerCommand {

		CameraFilter _filter;

		// Use this for initialization
		public void Start () {
			Debug.Log ("CameraFocus");
			_filter = Camera.main.GetComponent<CameraFilter> ();

			float targetSize = GetParameterAsFloat (0);
			float time = GetParameterAsFloat (1);
			_filter.FocusFade (targetSize, time);

			StartCoroutine (WaitFxEnd ());
		}

		IEnumerator WaitFxEnd(){
			while(!_filter.fadeEnd){
				yield return null;
			}
			Debug.Log ("CameraFocus End");
			Stop ();
		}
	}
}
