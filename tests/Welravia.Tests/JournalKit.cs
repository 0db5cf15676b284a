using System.Collections.Generic;
using System.Text.Json;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welravia.Example;

namespace Welravia.Tests
{
    /// <summary>Boots into the level scene that holds the journals (every level scene does), on the kernel scene's
    /// dialogue manager and its database (src/Resources/DialogueDatabase.json), the story at its first quest (active), with the database assets a test adds
    /// or changes (JSON of the database file: { "items": [ { "fields": { "Name": "Quest_1", ... } } ], "locations": [...],
    /// "conversations": [...] }; an asset whose name the database has is not added twice, its fields are set in Lua).</summary>
    public static class JournalKit
    {
        public const string Level = "Level_UttersonsMansion";

        public static void BootLevel(string assets = "{}")
        {
            Program.Boot(null);
            QuestLog.SetQuestState("Quest_1", QuestState.Active);
            Add(assets);
            SceneManager.LoadScene(Level, LoadSceneMode.Additive);
            EngineLoop.Step();
        }

        private static void Add(string assets)
        {
            var added = DialogueDatabase.LoadFromJson(assets);
            var database = DialogueManager.MasterDatabase;
            Merge(database.actors, added.actors);
            Merge(database.items, added.items);
            Merge(database.locations, added.locations);
            database.conversations.AddRange(added.conversations);
            using (var doc = JsonDocument.Parse(assets))
            {
                foreach (var (table, set) in new (string, System.Action<string, string, object>)[] { ("actors", DialogueLua.SetActorField), ("items", DialogueLua.SetQuestField), ("locations", DialogueLua.SetLocationField) })
                {
                    if (!doc.RootElement.TryGetProperty(table, out var list)) continue;
                    foreach (var asset in list.EnumerateArray())
                    {
                        var fields = asset.GetProperty("fields");
                        var name = fields.GetProperty("Name").GetString();
                        foreach (var f in fields.EnumerateObject())
                            set(name, f.Name, f.Value.ValueKind == JsonValueKind.Number ? f.Value.GetInt32()
                                : f.Value.ValueKind == JsonValueKind.String ? f.Value.GetString() : (object)f.Value.GetBoolean());
                    }
                }
            }
        }

        /// <summary>Adds the assets the database lacks (one it has keeps its asset; its Lua fields take the values).</summary>
        private static void Merge<T>(List<T> assets, List<T> added) where T : Asset
        {
            foreach (var asset in added) if (!assets.Exists(a => a.Name == asset.Name)) assets.Add(asset);
        }
    }
}
