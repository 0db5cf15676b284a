/*
 * Calls the Lua function ShowTutorial with the first parameter as a string literal.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using Welravia;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandShowTutorial : MMSequencerCommand
    {
        public void Start()
        {
            string key = GetParameter(0);
            Debug.Log("ShowTutorial : " + key);

            // Backslashes are doubled before quotes are escaped, so that the quote's new backslash
            // is not doubled. Example: a"b becomes ShowTutorial("a\"b"). A null key becomes an
            // empty string.
            string escapedKey = (key ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
            Lua.Run(string.Format("ShowTutorial(\"{0}\")", escapedKey));
            Stop();
        }
    }
}
