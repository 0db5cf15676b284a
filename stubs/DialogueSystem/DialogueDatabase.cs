// Replacement for the Pixel Crushers Dialogue System's dialogue database and its assets (Actor, Item, Location,
// Conversation, DialogueEntry, Link, Field), read from a JSON data file with DialogueDatabase.LoadFromJson.
//
// The data file (plain JSON; every key but "id" inside "fields" is a field title):
// {
//   "version": "1.0",
//   "globalUserScript": "function F() ... end",
//   "actors":    [ { "id": 1, "fields": { "Name": "Player", "IsPlayer": true, "Name_ko": "..." } } ],
//   "items":     [ { "id": 1, "fields": { "Name": "Quest_1", "State": "unassigned", "Entry_Count": 2 } } ],
//   "locations": [ { "id": 1, "fields": { "Name": "LevelGroup_1", "IsUnlocked": false } } ],
//   "variables": { "DialogueTimeScale": 1, "IsConversationCanceled": false },
//   "conversations": [
//     { "id": 1, "actor": 1, "conversant": 2, "fields": { "Title": "Quest/Man" },
//       "entries": [
//         { "id": 0, "actor": 1, "conversant": 2, "fields": { "Title": "START", "Sequence": "None()" },
//           "links": [ 1, { "conversation": 2, "entry": 0 } ] },
//         { "id": 1, "actor": 2, "conversant": 1, "isGroup": false,
//           "conditions": "CheckEventCondition(\"Quest_1_1\")", "script": "Variable[\"X\"] = 1",
//           "fields": { "Title": "Quest_1_1", "Dialogue Text": "Hello.", "Dialogue Text_ko": "...",
//                       "Menu Text": "", "Sequence": "Delay(1)" },
//           "links": [] } ] } ]
// }
// A field's JSON type is its type: a string is text, a number a number, true/false a boolean. A localized field is
// the field title followed by "_" and the language code ("Name_ko", "Dialogue Text_ko"). A link is the id of an
// entry of the same conversation, or an object naming another conversation's entry. "conditions" is a Lua
// condition (empty holds), "script" Lua code run when the entry plays. "globalUserScript" is the database's own Lua
// (its functions), run each time the Lua tables are filled from the database.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace PixelCrushers.DialogueSystem
{
    public class DialogueDatabase
    {
        public string version;
        public string globalUserScript = string.Empty;
        public List<Actor> actors = new List<Actor>();
        public List<Item> items = new List<Item>();
        public List<Location> locations = new List<Location>();
        public List<Conversation> conversations = new List<Conversation>();

        /// <summary>The initial values of the Lua variables, by name.</summary>
        internal readonly List<Field> variables = new List<Field>();

        public Actor GetActor(string actorName)
        {
            return FindByName(actors, actorName);
        }

        public Actor GetActor(int id)
        {
            return actors.Find(actor => actor.id == id);
        }

        public Item GetItem(string itemName)
        {
            return FindByName(items, itemName);
        }

        public Location GetLocation(string locationName)
        {
            return FindByName(locations, locationName);
        }

        public Conversation GetConversation(string conversationTitle)
        {
            if (string.IsNullOrEmpty(conversationTitle)) return null;
            return conversations.Find(conversation => string.Equals(conversation.Title, conversationTitle));
        }

        public Conversation GetConversation(int conversationID)
        {
            return conversations.Find(conversation => conversation.id == conversationID);
        }

        /// <summary>The entry a link leads to, or null.</summary>
        public DialogueEntry GetDialogueEntry(Link link)
        {
            if (link == null) return null;
            var conversation = GetConversation(link.destinationConversationID);
            return conversation != null ? conversation.GetDialogueEntry(link.destinationDialogueID) : null;
        }

        private static T FindByName<T>(List<T> assets, string assetName) where T : Asset
        {
            if (string.IsNullOrEmpty(assetName)) return null;
            return assets.Find(asset => string.Equals(asset.Name, assetName));
        }

        /// <summary>Reads a database from the JSON data file described at the top of this file.</summary>
        public static DialogueDatabase LoadFromJson(string json)
        {
            var database = new DialogueDatabase();
            using (var document = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                var root = document.RootElement;
                database.version = ReadString(root, "version");
                database.globalUserScript = ReadString(root, "globalUserScript") ?? string.Empty;
                foreach (var element in ReadArray(root, "actors"))
                {
                    database.actors.Add(ReadAsset(new Actor(), element));
                }
                foreach (var element in ReadArray(root, "items"))
                {
                    database.items.Add(ReadAsset(new Item(), element));
                }
                foreach (var element in ReadArray(root, "locations"))
                {
                    database.locations.Add(ReadAsset(new Location(), element));
                }
                JsonElement variables;
                if (root.TryGetProperty("variables", out variables) && variables.ValueKind == JsonValueKind.Object)
                {
                    foreach (var property in variables.EnumerateObject())
                    {
                        database.variables.Add(ReadField(property));
                    }
                }
                foreach (var element in ReadArray(root, "conversations"))
                {
                    database.conversations.Add(ReadConversation(element));
                }
            }
            return database;
        }

        private static Conversation ReadConversation(JsonElement element)
        {
            var conversation = ReadAsset(new Conversation(), element);
            conversation.ActorID = ReadInt(element, "actor");
            conversation.ConversantID = ReadInt(element, "conversant");
            foreach (var entryElement in ReadArray(element, "entries"))
            {
                var entry = new DialogueEntry();
                entry.id = ReadInt(entryElement, "id");
                entry.conversationID = conversation.id;
                entry.ActorID = ReadInt(entryElement, "actor");
                entry.ConversantID = ReadInt(entryElement, "conversant");
                entry.isGroup = ReadBool(entryElement, "isGroup");
                entry.conditionsString = ReadString(entryElement, "conditions") ?? string.Empty;
                entry.userScript = ReadString(entryElement, "script") ?? string.Empty;
                ReadFields(entry.fields, entryElement);
                foreach (var linkElement in ReadArray(entryElement, "links"))
                {
                    var link = new Link { originConversationID = conversation.id, originDialogueID = entry.id };
                    if (linkElement.ValueKind == JsonValueKind.Number)
                    {
                        link.destinationConversationID = conversation.id;
                        link.destinationDialogueID = linkElement.GetInt32();
                    }
                    else
                    {
                        JsonElement other;
                        link.destinationConversationID = linkElement.TryGetProperty("conversation", out other) ? other.GetInt32() : conversation.id;
                        link.destinationDialogueID = ReadInt(linkElement, "entry");
                    }
                    entry.outgoingLinks.Add(link);
                }
                conversation.dialogueEntries.Add(entry);
            }
            return conversation;
        }

        private static T ReadAsset<T>(T asset, JsonElement element) where T : Asset
        {
            asset.id = ReadInt(element, "id");
            ReadFields(asset.fields, element);
            return asset;
        }

        private static void ReadFields(List<Field> fields, JsonElement element)
        {
            JsonElement fieldsElement;
            if (!element.TryGetProperty("fields", out fieldsElement) || fieldsElement.ValueKind != JsonValueKind.Object) return;
            foreach (var property in fieldsElement.EnumerateObject())
            {
                fields.Add(ReadField(property));
            }
        }

        private static Field ReadField(JsonProperty property)
        {
            var value = property.Value;
            switch (value.ValueKind)
            {
                case JsonValueKind.Number:
                    return new Field(property.Name, Lua.NumberToText(value.GetDouble()), FieldType.Number);
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return new Field(property.Name, value.GetBoolean() ? "True" : "False", FieldType.Boolean);
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return new Field(property.Name, string.Empty, FieldType.Text);
                case JsonValueKind.String:
                    return new Field(property.Name, value.GetString(), FieldType.Text);
                default:
                    return new Field(property.Name, value.GetRawText(), FieldType.Text);
            }
        }

        private static IEnumerable<JsonElement> ReadArray(JsonElement element, string name)
        {
            JsonElement array;
            if (element.ValueKind != JsonValueKind.Object || !element.TryGetProperty(name, out array) || array.ValueKind != JsonValueKind.Array)
            {
                return Array.Empty<JsonElement>();
            }
            var list = new List<JsonElement>();
            foreach (var item in array.EnumerateArray())
            {
                list.Add(item);
            }
            return list;
        }

        private static string ReadString(JsonElement element, string name)
        {
            JsonElement value;
            if (!element.TryGetProperty(name, out value)) return null;
            return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
        }

        private static int ReadInt(JsonElement element, string name)
        {
            JsonElement value;
            return element.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.Number ? value.GetInt32() : 0;
        }

        private static bool ReadBool(JsonElement element, string name)
        {
            JsonElement value;
            return element.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.True;
        }
    }

    /// <summary>An element of the database with an id and a list of fields (actor, item, location, conversation).</summary>
    public abstract class Asset
    {
        internal int id;
        internal readonly List<Field> fields = new List<Field>();

        public string Name => LookupValue("Name");

        /// <summary>The name in the current language: the field "Name_&lt;language&gt;" when it has text, else Name.</summary>
        public string LocalizedName => LookupLocalizedValue("Name");

        /// <summary>The field's value as text, or null when the asset has no such field.</summary>
        public string LookupValue(string title)
        {
            var field = Field.Lookup(fields, title);
            return field != null ? field.value : null;
        }

        /// <summary>The field in the current language ("&lt;title&gt;_&lt;language&gt;") when it has text, else the field itself.</summary>
        public string LookupLocalizedValue(string title)
        {
            return Field.LookupLocalizedValue(fields, title);
        }

        public int LookupInt(string title)
        {
            return (int)LookupFloat(title);
        }

        public float LookupFloat(string title)
        {
            float result;
            var value = LookupValue(title);
            return value != null && float.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0f;
        }

        public bool LookupBool(string title)
        {
            var value = LookupValue(title);
            return value != null && string.Equals(value.Trim(), "true", StringComparison.OrdinalIgnoreCase);
        }

        public bool FieldExists(string title)
        {
            return Field.Lookup(fields, title) != null;
        }

        /// <summary>True if the asset has the field and its value is not empty.</summary>
        public bool IsFieldAssigned(string title)
        {
            return AssignedField(title) != null;
        }

        /// <summary>The field if the asset has it with a non-empty value, else null.</summary>
        public Field AssignedField(string title)
        {
            var field = Field.Lookup(fields, title);
            return field != null && !string.IsNullOrEmpty(field.value) ? field : null;
        }
    }

    public class Actor : Asset
    {
        internal bool IsPlayer => LookupBool("IsPlayer");
    }

    /// <summary>An item of the database; quests are items.</summary>
    public class Item : Asset
    {
    }

    public class Location : Asset
    {
    }

    public class Conversation : Asset
    {
        internal readonly List<DialogueEntry> dialogueEntries = new List<DialogueEntry>();

        public string Title => LookupValue("Title");

        public int ActorID { get; internal set; }

        public int ConversantID { get; internal set; }

        /// <summary>The START entry: the entry with id 0, else the first entry.</summary>
        public DialogueEntry GetFirstDialogueEntry()
        {
            var start = GetDialogueEntry(0);
            if (start != null) return start;
            return dialogueEntries.Count > 0 ? dialogueEntries[0] : null;
        }

        internal DialogueEntry GetDialogueEntry(int dialogueEntryID)
        {
            return dialogueEntries.Find(entry => entry.id == dialogueEntryID);
        }
    }

    public class DialogueEntry
    {
        public int id;
        public int conversationID;
        public bool isGroup;
        internal string conditionsString = string.Empty;
        internal string userScript = string.Empty;
        public List<Link> outgoingLinks = new List<Link>();
        internal readonly List<Field> fields = new List<Field>();

        public int ActorID { get; internal set; }

        public int ConversantID { get; internal set; }

        public string Title => Field.Lookup(fields, "Title")?.value ?? string.Empty;

        public string DialogueText => Field.Lookup(fields, "Dialogue Text")?.value ?? string.Empty;

        /// <summary>The dialogue text in the current language, or empty when there is none for it.</summary>
        public string LocalizedDialogueText
        {
            get
            {
                var language = Localization.Language;
                if (string.IsNullOrEmpty(language)) return string.Empty;
                return Field.Lookup(fields, "Dialogue Text_" + language)?.value ?? string.Empty;
            }
        }

        /// <summary>The text a subtitle shows: the localized dialogue text when there is one, else the dialogue text.</summary>
        public string SubtitleText => Field.LookupLocalizedValue(fields, "Dialogue Text") ?? string.Empty;

        public string MenuText => Field.LookupLocalizedValue(fields, "Menu Text") ?? string.Empty;

        internal string Sequence => Field.LookupLocalizedValue(fields, "Sequence") ?? string.Empty;
    }

    /// <summary>A link from one dialogue entry to another (in the same conversation or another one).</summary>
    public class Link
    {
        internal int originConversationID;
        internal int originDialogueID;
        internal int destinationConversationID;
        internal int destinationDialogueID;
    }

    internal enum FieldType
    {
        Text,
        Number,
        Boolean
    }

    /// <summary>A titled value of an asset or entry, kept as text with its type.</summary>
    public class Field
    {
        internal string title;
        public string value;
        internal FieldType type;

        internal Field(string title, string value, FieldType type)
        {
            this.title = title;
            this.value = value;
            this.type = type;
        }

        internal static Field Lookup(List<Field> fields, string title)
        {
            if (fields == null || title == null) return null;
            return fields.Find(field => string.Equals(field.title, title));
        }

        internal static string LookupLocalizedValue(List<Field> fields, string title)
        {
            var language = Localization.Language;
            if (!string.IsNullOrEmpty(language))
            {
                var localized = Lookup(fields, title + "_" + language);
                if (localized != null && !string.IsNullOrEmpty(localized.value)) return localized.value;
            }
            var field = Lookup(fields, title);
            return field != null ? field.value : null;
        }

        /// <summary>The value as a Lua value: a number, a boolean or a string.</summary>
        internal object ToLuaValue()
        {
            switch (type)
            {
                case FieldType.Number:
                    double number;
                    return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0d;
                case FieldType.Boolean:
                    return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
                default:
                    return value ?? string.Empty;
            }
        }
    }
}
