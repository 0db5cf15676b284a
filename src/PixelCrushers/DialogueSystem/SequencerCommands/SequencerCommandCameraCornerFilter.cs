/*
 * Applies a colored corner effect through the main camera's CameraFilter, then keeps the sequence
 * waiting by polling cornerEnd each frame before calling Stop. Parameter 0 goes through
 * ColorPalette, so an unknown name gives transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands{

	public class SequencerCommandCameraCornerFilter : SequencerCommand {

		CameraFilter _filter;

		// Use this for initialization
		public void Start () {
			Debug.Log ("CameraCornerFilter");
			_filter = Camera.main.GetComponent<CameraFilter> ();

			Color color = ColorPalette.GetColor (GetParameter(0));
			float time = GetParameterAsFloat (1);
			_filter.SetCorner (color, time);

			StartCoroutine (WaitFxEnd ());
		}

		IEnumerator WaitFxEnd(){
			while(!_filter.cornerEnd){
				yield return null;
			}
			Debug.Log ("CameraCornerFilter End");
			Stop ();
		}
	}
}
