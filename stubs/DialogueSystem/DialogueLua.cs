// Replacement for the Pixel Crushers Dialogue System's DialogueLua: variables and actor, item, quest and location
// fields kept in the Lua tables Variable, Actor, Item (also named Quest) and Location of the shared interpreter,
// so that Lua code run through Lua.Run sees the same values.
using System.Text;
using MoonSharp.Interpreter;

namespace PixelCrushers.DialogueSystem
{
    public static class DialogueLua
    {
        internal const string VariableTable = "Variable";
        internal const string ActorTable = "Actor";
        internal const string ItemTable = "Item";
        internal const string LocationTable = "Location";

        /// <summary>Empties the Variable, Actor, Item (Quest) and Location tables; registered functions stay.</summary>
        internal static void ResetTables()
        {
            var globals = Lua.Environment.Globals;
            globals.Set(VariableTable, DynValue.NewTable(Lua.Environment));
            globals.Set(ActorTable, DynValue.NewTable(Lua.Environment));
            globals.Set(ItemTable, DynValue.NewTable(Lua.Environment));
            globals.Set(LocationTable, DynValue.NewTable(Lua.Environment));
        }

        public static Lua.Result GetVariable(string variable)
        {
            return new Lua.Result(GetTable(VariableTable).Get(StringToTableIndex(variable)));
        }

        public static void SetVariable(string variable, object value)
        {
            GetTable(VariableTable).Set(StringToTableIndex(variable), Lua.ToLuaValue(value));
        }

        public static Lua.Result GetActorField(string actor, string field)
        {
            return GetTableField(ActorTable, actor, field);
        }

        public static void SetActorField(string actor, string field, object value)
        {
            SetTableField(ActorTable, actor, field, value);
        }

        public static Lua.Result GetQuestField(string quest, string field)
        {
            return GetTableField(ItemTable, quest, field);
        }

        public static void SetQuestField(string quest, string field, object value)
        {
            SetTableField(ItemTable, quest, field, value);
        }

        /// <summary>
        /// The quest field in the current language (the field "<field>_<language>"), or the field itself when
        /// no language is set or the quest has no text for it.
        /// </summary>
        public static Lua.Result GetLocalizedQuestField(string quest, string field)
        {
            var language = Localization.Language;
            if (!string.IsNullOrEmpty(language))
            {
                var localized = GetQuestField(quest, field + "_" + language);
                if (localized.HasReturnValue && !string.IsNullOrEmpty(localized.AsString)) return localized;
            }
            return GetQuestField(quest, field);
        }

        public static Lua.Result GetLocationField(string location, string field)
        {
            return GetTableField(LocationTable, location, field);
        }

        public static void SetLocationField(string location, string field, object value)
        {
            SetTableField(LocationTable, location, field, value);
        }

        /// <summary>
        /// The Lua table index for a name: every character that is not a letter, a digit or an underscore
        /// (spaces, hyphens, punctuation) becomes an underscore, so "Level Group-1" is "Level_Group_1".
        /// </summary>
        public static string StringToTableIndex(string s)
        {
            if (string.IsNullOrEmpty(s)) return string.Empty;
            var sb = new StringBuilder(s.Length);
            foreach (var c in s)
            {
                sb.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
            }
            return sb.ToString();
        }

        /// <summary>The text with every double quote made a single quote, so it can sit in a Lua string.</summary>
        public static string DoubleQuotesToSingle(string s)
        {
            return s == null ? null : s.Replace('"', '\'');
        }

        /// <summary>The global table of that name, made anew if Lua code left something else there.</summary>
        internal static Table GetTable(string tableName)
        {
            var globals = Lua.Environment.Globals;
            var value = globals.Get(tableName);
            if (value.Type == DataType.Table) return value.Table;
            var table = new Table(Lua.Environment);
            globals.Set(tableName, DynValue.NewTable(table));
            return table;
        }

        /// <summary>The element's field table (Actor["Name"]...), or null when there is none and create is false.</summary>
        internal static Table GetElement(string tableName, string element, bool create)
        {
            var table = GetTable(tableName);
            var index = StringToTableIndex(element);
            var value = table.Get(index);
            if (value.Type == DataType.Table) return value.Table;
            if (!create) return null;
            var fields = new Table(Lua.Environment);
            table.Set(index, DynValue.NewTable(fields));
            return fields;
        }

        private static Lua.Result GetTableField(string tableName, string element, string field)
        {
            var fields = GetElement(tableName, element, false);
            if (fields == null) return Lua.NoResult;
            return new Lua.Result(fields.Get(StringToTableIndex(field)));
        }

        private static void SetTableField(string tableName, string element, string field, object value)
        {
            GetElement(tableName, element, true).Set(StringToTableIndex(field), Lua.ToLuaValue(value));
        }
    }
}
