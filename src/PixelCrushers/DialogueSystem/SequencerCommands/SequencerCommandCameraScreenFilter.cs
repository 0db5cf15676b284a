/*
 * Tints the main camera's screen filter with a ColorPalette color over the given duration and
 * waits on filterEnd. CameraFade uses the same flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands{

	public class SequencerCommandCameraScreenFilter : SequencerCommand {

		CameraFilter _filter;

		// Use this for initialization
		public void Start () {
			Debug.Log ("CameraScreenFilter");
			_filter = Camera.main.GetComponent<CameraFilter> ();

			Color color = ColorPalette.GetColor (GetParameter(0));
			float time = GetParameterAsFloat (1);
			_filter.SetScreenFilter (color, time);

			StartCoroutine (WaitFxEnd ());
		}

		IEnumerator WaitFxEnd(){
			while(!_filter.filterEnd){
				yield return null;
			}
			Debug.Log ("CameraScreenFilter End");
			Stop ();
		}
	}
}
