/*
 * Debug console that runs Lua typed into an input field and shows the result. When the field
 * finishes editing, non-empty input runs through Lua.Run. A return value becomes plain text, and a
 * table becomes one key and value per line. Any exception is shown as its message. The input is
 * then stored in a capped history, the history cursor is moved past the newest entry and the field
 * is cleared.
 */
using System.Collections.Generic;
using System.Text;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Welravia
{
    public class LuaConsoleDebugUIView : LuaConsoleDebugUIViewBase
    {
        /// <summary>
        /// The check after Add removes the oldest entry once the count reaches this value, so at
        /// most 19 entries remain.
        /// </summary>
        private const int MAX_HISTORY = 20;
        public InputField inputLuaCommand;
        public TextMeshProUGUI textResult;
        private List<string> _history = new List<string>();
        /// <summary>
        /// Ranges from 0 to _history.Count. The value Count means "past the newest entry" and
        /// leaves the field empty.
        /// </summary>
        private int _historyPosition;
        
        public override void Bind()
        {
            base.Bind();
            
            inputLuaCommand.onEndEdit.AddListener(OnInputLuaCommandEndEdit);
        }

        private void OnInputLuaCommandEndEdit(string input)
        {
            Debug.Log("OnInputLuaCommandEndEdit");
            
            // Empty input is neither run nor added to the history.
            if (string.IsNullOrEmpty(input)) return;
            
            try
            {
                var result = Lua.Run(input, DialogueDebug.LogInfo);
                
                textResult.text = "Output: " + GetLuaResultString(result);
            }
            catch (System.Exception e)
            {
                // The exception message replaces the output, and the input is still recorded in
                // the history below.
                textResult.text = "Output: [Exception] " + e.Message;
            }
                

            _history.Add(input);
            // For example, with 19 entries, adding a 20th makes the count 20, which triggers
            // removal and brings it back to 19.
            if (_history.Count >= MAX_HISTORY)
            {
                _history.RemoveAt(0);
            }

            // Points one past the newest entry, so a step of -1 in UseHistory recalls the latest
            // command.
            _historyPosition = _history.Count;
            inputLuaCommand.text = string.Empty;
        }
        
        private string GetLuaResultString(Lua.Result result)
        {
            // Checks for a missing return value before checking for a table, so an empty result
            // never reaches AsString.
            if (!result.HasReturnValue) return "(no return value)";
            if (result.IsTable)
            {
                return FormatTableResult(result);
            }
            return result.AsString;
        }
        
        private string FormatTableResult(Lua.Result result)
        {
            if (!result.IsTable) return result.AsString;

            LuaTableWrapper wrapper = result.AsTable;

            StringBuilder s = new StringBuilder();
            s.Append("Table:\n");
            foreach (var key in wrapper.Keys)
            {
                // Each key is turned into a string and then used to look up its value, producing
                // lines such as "[hp]: 10".
                s.Append(string.Format("[{0}]: {1}\n", key.ToString(), wrapper[key.ToString()].ToString()));
            }

            return s.ToString();
        }

        private void UseHistory(int direction)
        {
            // Clamps to the range 0 to Count. For example, with 3 entries and the position at 3, a
            // step of +1 stays at 3.
            _historyPosition = Mathf.Clamp(_historyPosition + direction, 0, _history.Count);
            // The position Count, or an empty history, clears the field. Any other position shows
            // the stored command.
            inputLuaCommand.text = (_history.Count <= 0 || _historyPosition >= _history.Count) ? string.Empty : _history[_historyPosition];
        }
    }
}
