// Replacement for the Pixel Crushers Dialogue System's DatabaseManager and DatabaseResetOptions: the database the
// dialogue manager starts with, the master database in use, and the reset of the Lua tables to its values.
using System.IO;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public enum DatabaseResetOptions
    {
        /// <summary>Every Lua variable and actor, item and location field back to the database's values.</summary>
        RevertToDefault
    }

    public class DatabaseManager
    {
        /// <summary>The file the dialogue manager loads when the host gives it no database (in the output's Resources/).</summary>
        internal const string DefaultDatabaseFile = "DialogueDatabase.json";

        internal DatabaseManager(DialogueDatabase defaultDatabase)
        {
            DefaultDatabase = defaultDatabase ?? new DialogueDatabase();
            MasterDatabase = DefaultDatabase;
        }

        public DialogueDatabase DefaultDatabase { get; }

        internal DialogueDatabase MasterDatabase { get; }

        /// <summary>The database in Resources/DialogueDatabase.json beside the program, or null when there is none.</summary>
        internal static DialogueDatabase LoadDefaultFile()
        {
            var path = Path.Combine(System.AppContext.BaseDirectory, "Resources", DefaultDatabaseFile);
            if (!File.Exists(path))
            {
                Debug.LogWarning(string.Format("{0}: no dialogue database at {1}; starting with an empty one", DialogueDebug.Prefix, path));
                return null;
            }
            return DialogueDatabase.LoadFromJson(File.ReadAllText(path));
        }

        /// <summary>
        /// Empties the Lua tables and fills them from the master database: Variable["name"] with each variable's
        /// initial value, and Actor["Name"], Item["Name"] (also Quest) and Location["Name"] with every field of each
        /// asset, under their Lua table indices; then runs the database's global user script. Registered Lua functions stay.
        /// </summary>
        internal void ResetLua(DatabaseResetOptions options)
        {
            DialogueLua.ResetTables();
            var database = MasterDatabase;
            foreach (var variable in database.variables)
            {
                DialogueLua.GetTable(DialogueLua.VariableTable).Set(DialogueLua.StringToTableIndex(variable.title), Lua.ToLuaValue(variable.ToLuaValue()));
            }
            foreach (var actor in database.actors)
            {
                AddAssetTable(DialogueLua.ActorTable, actor);
            }
            foreach (var item in database.items)
            {
                AddAssetTable(DialogueLua.ItemTable, item);
            }
            foreach (var location in database.locations)
            {
                AddAssetTable(DialogueLua.LocationTable, location);
            }
            if (!string.IsNullOrEmpty(database.globalUserScript)) Lua.Run(database.globalUserScript);
        }

        private static void AddAssetTable(string tableName, Asset asset)
        {
            if (string.IsNullOrEmpty(asset.Name)) return;
            var table = DialogueLua.GetElement(tableName, asset.Name, true);
            foreach (var field in asset.fields)
            {
                table.Set(DialogueLua.StringToTableIndex(field.title), Lua.ToLuaValue(field.ToLuaValue()));
            }
        }
    }
}
