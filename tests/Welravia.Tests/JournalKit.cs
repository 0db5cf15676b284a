using System.Collections.Generic;
using System.Text.Json;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welravia.Example;

namespace Welravia.Tests
{
    /// <summary>Boots into the level scene that holds the journals, with the kernel scene's dialogue manager and game
    /// manager view (added, the manager with an empty database, when the kernel has none) and the database items and locations a test names
    /// (JSON of the database file: { "items": [ { "fields": { "Name": "Quest_1", ... } } ], "locations": [...], "conversations": [...] }).</summary>
    public static class JournalKit
    {
        public const string Level = "Level_UttersonsMansion";

        /// <summary>The cast the character journal names, added when the database lacks it.</summary>
        private const string Cast = "{ \"actors\": [ { \"fields\": { \"Name\": \"Utterson\" } }, { \"fields\": { \"Name\": \"Hyde\" } }, "
            + "{ \"fields\": { \"Name\": \"Jekyll\" } }, { \"fields\": { \"Name\": \"Lanyon\" } } ] }";

        /// <summary>Three quests of chapter 1 and its experiment journal, as the timeline's nodes name them, and their levels.</summary>
        private const string Story = "{ \"items\": [ "
            + "{ \"fields\": { \"Name\": \"Quest_1\", \"State\": \"active\", \"EventName\": \"First\", \"Entry_1_Date\": \"10/1\", \"Entry_1_Level\": \"UttersonsMansion\", \"Entry_Count\": 1, "
            + "\"QuestGameOrder\": 1, \"EventGameOrder\": 1, \"Chapter\": 1, \"IsEventUnlocked\": true, \"QuestJournalInfoItemVerifiedList\": \"false\" } }, "
            + "{ \"fields\": { \"Name\": \"Quest_2\", \"State\": \"unassigned\", \"EventName\": \"Second\", \"Entry_1_Date\": \"10/2\", \"Entry_1_Level\": \"Soho\", \"Entry_Count\": 1, "
            + "\"QuestGameOrder\": 2, \"EventGameOrder\": 2, \"Chapter\": 1, \"IsEventUnlocked\": true, \"QuestJournalInfoItemVerifiedList\": \"false\" } }, "
            + "{ \"fields\": { \"Name\": \"Quest_3\", \"State\": \"unassigned\", \"EventName\": \"Third\", \"Entry_1_Date\": \"10/3\", \"Entry_1_Level\": \"Soho\", \"Entry_Count\": 1, "
            + "\"QuestGameOrder\": 3, \"EventGameOrder\": 3, \"Chapter\": 1, \"IsEventUnlocked\": false, \"QuestJournalInfoItemVerifiedList\": \"false\" } }, "
            + "{ \"fields\": { \"Name\": \"Quest_ExperimentJournal_1\", \"State\": \"unassigned\", \"IsExperimentJournal\": true, \"Chapter\": 1 } } ], "
            + "\"locations\": [ { \"fields\": { \"Name\": \"UttersonsMansion\", \"LevelGroup\": \"Mayfair\", \"IsGate\": true } }, "
            + "{ \"fields\": { \"Name\": \"Soho\", \"LevelGroup\": \"Soho\", \"IsGate\": true } } ] }";

        public static void BootLevel(string assets = "{}")
        {
            Program.Boot(null);
            if (DialogueManager.Instance == null)
            {
                var host = new GameObject("DialogueManager");
                host.SetActive(false);
                host.AddComponent<DialogueSystemController>().initialDatabase = new DialogueDatabase();
                host.SetActive(true);
            }
            if (Object.FindObjectOfType<GameManagerView>() == null) GameObject.CreatePlaceholder("GameManager").AddComponent<GameManagerView>();
            if (DialogueManager.MasterDatabase.GetActor("Lanyon") == null) Add(Cast);
            if (DialogueManager.MasterDatabase.GetItem("Quest_1") == null) Add(Story);
            Add(assets);
            SceneManager.LoadScene(Level, LoadSceneMode.Additive);
            EngineLoop.Step();
        }

        private static void Add(string assets)
        {
            var added = DialogueDatabase.LoadFromJson(assets);
            DialogueManager.MasterDatabase.actors.AddRange(added.actors);
            DialogueManager.MasterDatabase.items.AddRange(added.items);
            DialogueManager.MasterDatabase.locations.AddRange(added.locations);
            DialogueManager.MasterDatabase.conversations.AddRange(added.conversations);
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

    }
}
