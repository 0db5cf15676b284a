/*
 * Fades the UI camera's filter: "in" gives gray and "out" gives black. The filter is found on the
 * GameObject named "UICamera". The command polls filterEnd before stopping; any other type starts
 * no fade but still waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace PixelCrushers.DialogueSystem.SequencerCommands{

	public class SequencerCommandUICameraFade : SequencerCommand {

		UICameraFilter _filter;

		// Use this for initialization
		public void Start () {
			Debug.Log ("UICameraFade");
			_filter = GameObject.Find ("UICamera").GetComponent<UICameraFilter> ();
			if (_filter == null) {
				Debug.LogError ("_filter is null");
			}

			string type = GetParameter (0);
			// float.Parse parses with the current culture's number format.
			float time = float.Parse(GetParameter (1));

			if (type == "in") {
				_filter.SetFilter (Color.gray, time);
			} else if (type == "out") {
				_filter.SetFilter (Color.black, time);
			}

			StartCoroutine (WaitFxEnd ());
		}

		IEnumerator WaitFxEnd(){
			while(!_filter.filterEnd){
				yield return null;
			}
			Debug.Log ("UICameraFade End");
			Stop ();
		}
	}
}
