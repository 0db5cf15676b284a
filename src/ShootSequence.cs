/*
 * Plays the text of an InputField on the same GameObject as a Dialogue System sequence and logs
 * when it finishes.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using UnityEngine.UI;

public class ShootSequence : MonoBehaviour {

	InputField inputField;

	public void Awake(){
		// Awake caches the field, so PlaySequence relies on an InputField on this GameObject.
		inputField = GetComponent<InputField> ();
	}

	public void PlaySequence(){
		Debug.Log (inputField.text);
		Sequencer sequencer = DialogueManager.PlaySequence (inputField.text);
		sequencer.FinishedSequenceHandler += () => {
			// The text is read when the sequence finishes, so it shows the current field contents,
			// not necessarily the text that was played.
			Debug.Log("Finished Sequencer : " + inputField.text);
		};
	}
}
