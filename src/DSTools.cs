/*
 * Builds a save string of Lua statements from the Dialogue System's runtime Actor, Item and
 * Location tables and restores a saved string from a file. GetCustomSaveData appends actor
 * assignments, then selected quest-progress fields, then location assignments. Each section
 * catches and logs its own exceptions, so one failing table does not stop the others, though its
 * partial output stays in the builder. Values are rendered as Lua literals by GetFieldValueString
 * so the string can be applied through PersistentDataManager.ApplySaveData.
 */
using System;
using System.Text;
using PixelCrushers.DialogueSystem;
using TableName = PixelCrushers.DialogueSystem.DialogueManager;
using UnityEngine;

public static class DSTools
{
    /// <summary>
    /// With all three tables missing or empty, the result is an empty string.
    /// </summary>
    public static string GetCustomSaveData()
    {
        StringBuilder stringBuilder = new StringBuilder();

        GetActorSaveData(stringBuilder);
        GetQuestSaveData(stringBuilder);
        GetLocationSaveData(stringBuilder);

        return stringBuilder.ToString();
    }

    public static void GetLocationSaveData(StringBuilder sb)
    {
        try
        {
            // AsTable is null when the Lua global is not a table, which is logged and leaves this
            // section empty.
            var locationData = Lua.Run("return Location").AsTable;
            if (locationData == null)
            {
                if (DialogueDebug.LogErrors) Debug.LogError(string.Format("{0}: Persistent Data Manager couldn't access Lua Location[] table", DialogueDebug.Prefix));
                return;
            }
            foreach (var key in locationData.Keys)
            {
                var fields = locationData[key.ToString()] as LuaTableWrapper;
                // Writes Location["key"]={ ... }; the finally guarantees the closing "}; " even if
                // field output throws, keeping braces balanced before the outer catch.
                sb.AppendFormat("Location[\"{0}\"]={1}", DialogueLua.StringToTableIndex(key), '{');
                try
                {
                    AppendLocationAssetFieldData(sb, fields);
                }
                finally
                {
                    sb.Append("}; ");
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("{0}: GetSaveData() failed to get actor data: {1}", DialogueDebug.Prefix, e.Message));
        }
    }
    /// <summary>
    /// Unlike actors and locations, items are saved as single field assignments,
    /// Item["k"].Field="value"; so only the listed fields, plus any field ending in
    /// InfoItemVerifiedList, are stored.
    /// </summary>
    public static void GetQuestSaveData(StringBuilder sb)
    {
        try
        {
            var itemData = Lua.Run("return Item").AsTable;
            if (itemData == null)
            {
                if (DialogueDebug.LogErrors) Debug.LogError(string.Format("{0}: Persistent Data Manager couldn't access Lua Item[] table", DialogueDebug.Prefix));
                return;
            }
            foreach (var key in itemData.Keys)
            {
                var fields = itemData[key.ToString()] as LuaTableWrapper;
                // Entries that are not Lua tables come back null from the cast and are skipped.
                if (fields != null)
                {
                    foreach (var fieldKey in fields.Keys)
                    {
                        string stringFieldKey = fieldKey.ToString();

                        if (stringFieldKey.Equals(DSHelper.DS_EVENT_IS_EVENT_UNLOCKED))
                        {
                            // The value is written through string formatting inside double quotes,
                            // not through GetFieldValueString, so it is restored as a Lua string.
                            sb.AppendFormat("Item[\"{0}\"].{1}=\"{2}\"; ", DialogueLua.StringToTableIndex(key), stringFieldKey, fields[stringFieldKey]);
                        }
                        else if (stringFieldKey.Equals(DSHelper.DS_EVENT_IS_COMPLETED_AT_LEAST_ONCE))
                        {
                            sb.AppendFormat("Item[\"{0}\"].{1}=\"{2}\"; ", DialogueLua.StringToTableIndex(key), stringFieldKey, fields[stringFieldKey]);
                        }
                        else if (stringFieldKey.Equals(DSHelper.DS_EVENT_ENTRY_COMPLETED_AT_LEAST_ONCE_LIST))
                        {
                            sb.AppendFormat("Item[\"{0}\"].{1}=\"{2}\"; ", DialogueLua.StringToTableIndex(key), stringFieldKey, fields[stringFieldKey]);
                        }
                        else if (stringFieldKey.EndsWith("InfoItemVerifiedList"))
                        {
                            sb.AppendFormat("Item[\"{0}\"].{1}=\"{2}\"; ", DialogueLua.StringToTableIndex(key), stringFieldKey, fields[stringFieldKey]);
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("{0}: GetSaveData() failed to get item data: {1}", DialogueDebug.Prefix, e.Message));
        }
    }
    /// <summary>
    /// Same table-constructor layout as the location section.
    /// </summary>
    public static void GetActorSaveData(StringBuilder sb)
    {
        try
        {
            var actorData = Lua.Run("return Actor").AsTable;
            if (actorData == null)
            {
                if (DialogueDebug.LogErrors) Debug.LogError(string.Format("{0}: Persistent Data Manager couldn't access Lua Actor[] table", DialogueDebug.Prefix));
                return;
            }
            foreach (var key in actorData.Keys)
            {
                var fields = actorData[key.ToString()] as LuaTableWrapper;
                sb.AppendFormat("Actor[\"{0}\"]={1}", DialogueLua.StringToTableIndex(key), '{');
                try
                {
                    AppendActorAssetFieldData(sb, fields);
                }
                finally
                {
                    sb.Append("}; ");
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("{0}: GetSaveData() failed to get actor data: {1}", DialogueDebug.Prefix, e.Message));
        }
    }

    public static void ApplySaveData()
    {
        string loadedData = null;
        // If the file is missing or empty, nothing is applied and the current Lua state is left as
        // it is.
        MMTools.LoadTextFromFile("/Resources/Data/", "SaveData.txt", out loadedData);
        if (!string.IsNullOrEmpty(loadedData))
        {
            // RevertToDefault resets the database to its initial values before running the saved
            // statements, so fields left out of the save string return to their defaults.
            PersistentDataManager.ApplySaveData(loadedData, DatabaseResetOptions.RevertToDefault);
        }
    }

    private static void AppendLocationAssetFieldData(StringBuilder sb, LuaTableWrapper fields)
    {
        // A null fields table leaves an empty constructor, e.g. Actor["k"]={}; .
        if (fields == null) return;

        foreach (var key in fields.Keys)
        {
            string stringKey = key.ToString();
            // Keys containing "Name_" are not saved and so come back with default values after
            // ApplySaveData.
            if (stringKey.Contains("Name_")) continue;

            object value = fields[key.ToString()];
            // Each pair ends with ", ", which Lua accepts before the closing brace.
            sb.AppendFormat("{0}={1}, ", DialogueLua.StringToTableIndex(stringKey), GetFieldValueString(value));
        }
    }

    private static void AppendActorAssetFieldData(StringBuilder sb, LuaTableWrapper fields)
    {
        if (fields == null) return;

        foreach (var key in fields.Keys)
        {
            var stringKey = key.ToString();

            // Speed and any key containing "Name_" or "PortalUnlockCondition" are excluded from
            // actor saves.
            if (stringKey.Equals("Speed")
                || stringKey.Contains("Name_")
                || stringKey.Contains("PortalUnlockCondition")
                )
            {
                continue;
            }

            object value = fields[key.ToString()];
            sb.AppendFormat("{0}={1}, ", DialogueLua.StringToTableIndex(stringKey), GetFieldValueString(value));
        }
    }

    /// <summary>
    /// Returns the lua-formatted version of a field value. It formats strings
    /// specially.
    /// </summary>
    /// <param name='o'>
    /// The object/value to format.
    /// </param>
    private static string GetFieldValueString(object o)
    {
        if (o == null)
        {
            return "nil";
        }
        // Exact type match: strings and bools get special handling, and everything else, including
        // numbers, goes through invariant formatting.
        System.Type t = o.GetType();
        if (t == typeof(string))
        {
            // Newlines become the two characters \n and double quotes become single ones, so the
            // literal stays on one line and its quoting stays intact.
            return string.Format("\"{0}\"", DialogueLua.DoubleQuotesToSingle(o.ToString().Replace("\n", "\\n")));
        }
        else if (t == typeof(bool))
        {
            // Lua booleans are lowercase; bool.ToString gives "True", so it is lowered to true.
            return o.ToString().ToLower();
        }
        else
        {
            // Invariant culture keeps 1.5 as "1.5" even where the current culture uses a decimal
            // comma.
            return Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

}
