/*
 * Fades the main camera's screen filter to gray for "in" or black for "out" and waits on filterEnd
 * before stopping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands{

	public class SequencerCommandCameraFade : SequencerCommand {

		CameraFilter _filter;
	
		public void Start () {
			Debug.Log ("CameraFade");
			_filter = Camera.main.GetComponent<CameraFilter> ();
			if (_filter == null) {
				Debug.LogError ("_filter is null");
			}

			string type = GetParameter (0);
			// float.Parse parses with the current culture's number format.
			float time = float.Parse(GetParameter (1));

			// Any other type string starts no effect, but the command still waits on filterEnd.
			if (type == "in") {
				_filter.SetScreenFilter (Color.gray, time);
			} else if (type == "out") {
				_filter.SetScreenFilter (Color.black, time);
			}

			StartCoroutine (WaitFxEnd ());
		}

		IEnumerator WaitFxEnd(){
			while(!_filter.filterEnd){
				yield return null;
			}
			Debug.Log ("CameraFade End");
			Stop ();
		}
	}
}
