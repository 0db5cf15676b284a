// Replacement for the Pixel Crushers Dialogue System's LuaTableWrapper: a read view of a Lua table
// (its keys, and its values as plain C# values; a nested table is another LuaTableWrapper).
using System.Collections.Generic;
using MoonSharp.Interpreter;

namespace PixelCrushers.DialogueSystem
{
    public class LuaTableWrapper
    {
        internal LuaTableWrapper(Table table)
        {
            Table = table;
        }

        internal Table Table { get; }

        /// <summary>The table's keys as text, in the table's order.</summary>
        public IEnumerable<string> Keys
        {
            get
            {
                var keys = new List<string>();
                foreach (var key in Table.Keys)
                {
                    keys.Add(Lua.ToText(key));
                }
                return keys;
            }
        }

        /// <summary>The value under a key: a string, bool, double, LuaTableWrapper, or null when there is none.</summary>
        public object this[string key]
        {
            get
            {
                if (key == null) return null;
                var value = Table.Get(key);
                if (value.IsNil())
                {
                    double number;
                    if (double.TryParse(key, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
                    {
                        value = Table.Get(DynValue.NewNumber(number));
                    }
                }
                return Lua.ToClrValue(value);
            }
        }
    }
}
