/*
 * Debug console that logs each finished edit of its input field and plays the text as a dialogue
 * sequence.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Welravia
{
    public class SequenceConsoleDebugUIView : SequenceConsoleDebugUIViewBase
    {
        public InputField sequenceInputField;
        
        public override void Bind()
        {
            base.Bind();
            // onEndEdit also fires for empty text, and that text is passed to PlaySequence
            // unchanged.
            sequenceInputField.onEndEdit.AddListener(OnSequenceConsoleEndEdit);
        }

        private void OnSequenceConsoleEndEdit(string text)
        {
            Debug.Log("OnInputField : " + text);
            DialogueManager.PlaySequence(text);
        }
    }
}
