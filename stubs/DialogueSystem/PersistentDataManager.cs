// Replacement for the Pixel Crushers Dialogue System's PersistentDataManager: the saved game's Lua state as Lua
// code. GetSaveData writes the Variable table and the quest states (each item's State and Entry_<n>_State fields),
// then appends what the GetCustomSaveData hook returns; ApplySaveData resets the database and runs that code.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using MoonSharp.Interpreter;

namespace PixelCrushers.DialogueSystem
{
    public static class PersistentDataManager
    {
        private static readonly Regex _questStateField = new Regex(@"^(State|Entry_\d+_State)$");

        /// <summary>More Lua code for the save data, appended after the variables and quest states.</summary>
        public static Func<string> GetCustomSaveData;

        public static string GetSaveData()
        {
            var sb = new StringBuilder();
            sb.Append("Variable={");
            foreach (var pair in DialogueLua.GetTable(DialogueLua.VariableTable).Pairs)
            {
                var value = ToLuaLiteral(pair.Value);
                if (value == null) continue;
                sb.AppendFormat("[{0}]={1}, ", ToLuaLiteral(pair.Key), value);
            }
            sb.Append("}; ");
            foreach (var item in DialogueLua.GetTable(DialogueLua.ItemTable).Pairs)
            {
                if (item.Value.Type != DataType.Table) continue;
                var states = new StringBuilder();
                var element = "Item[" + ToLuaLiteral(item.Key) + "]";
                foreach (var field in item.Value.Table.Pairs)
                {
                    if (field.Key.Type != DataType.String || !_questStateField.IsMatch(field.Key.String)) continue;
                    var value = ToLuaLiteral(field.Value);
                    if (value != null) states.AppendFormat("{0}.{1}={2}; ", element, field.Key.String, value);
                }
                if (states.Length > 0) sb.AppendFormat("if {0} then {1}end; ", element, states);
            }
            if (GetCustomSaveData != null) sb.Append(GetCustomSaveData());
            return sb.ToString();
        }

        public static void ApplySaveData(string saveData, DatabaseResetOptions databaseResetOptions = DatabaseResetOptions.RevertToDefault)
        {
            DialogueManager.ResetDatabase(databaseResetOptions);
            if (string.IsNullOrEmpty(saveData)) return;
            Lua.Run(saveData, DialogueDebug.LogInfo, false);
        }

        /// <summary>A string, number or boolean as Lua source; null for anything else.</summary>
        private static string ToLuaLiteral(DynValue value)
        {
            switch (value.Type)
            {
                case DataType.String:
                    return "\"" + value.String.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r") + "\"";
                case DataType.Number:
                    return double.IsNaN(value.Number) || double.IsInfinity(value.Number)
                        ? null
                        : value.Number.ToString("R", CultureInfo.InvariantCulture);
                case DataType.Boolean:
                    return value.Boolean ? "true" : "false";
                default:
                    return null;
            }
        }
    }
}
