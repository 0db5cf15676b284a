/*
 * Exercises the journal screens through their views: the HUD button and tab toggles, the unlocks
 * that a finished quest or a London item triggers, the rebuilding of the character journal from
 * stored quest fields, and the London journal's controller paging. Quest and actor progress lives
 * in Dialogue System Lua fields, so several tests seed those fields before acting and read them
 * back afterward. Notices, game messages and achievements are captured by recording the commands
 * the journal publishes. Each actor's unlocked character entries are held as a comma-separated
 * CharInfoID string, which is why assertions compare such strings.
 */
using System.Linq;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class JournalTests
    {
        /// <summary>
        /// Finds a button in the top bar of the game HUD by name; the path follows the HUD's object
        /// hierarchy.
        /// </summary>
        private static Button HudButton(string name)
        {
            return Object.FindObjectOfType<GameHUDUIView>().transform.Find("UIContainer/GroupGameHUD/GroupTopSideUI/TweenParent/" + name).GetComponent<Button>();
        }

        [Fact]
        public void TheHudOpensTheJournalOnTheQuestTabAndTheTabsSwitchAndClose()
        {
            TestKit.BootLevel();
            var journal = Object.FindObjectOfType<JournalUIView>();
            var tabs = journal.transform.Find("UIContainer/CenterRoot/CanvasToggle/ToggleGroup");

            HudButton("ButtonJournal").onClick.Invoke();
            Assert.True(journal.JournalUI.IsActive);
            // The HUD button opens the journal on its quest tab.
            Assert.True(journal.GetComponent<QuestJournalUIView>().QuestJournal.IsActive);

            // The quest toggle is turned off before the character toggle is turned on, which
            // switches the active sub-journal while the container stays visible.
            tabs.Find("ToggleQuest").GetComponent<Toggle>().isOn = false;
            tabs.Find("ToggleCharacter").GetComponent<Toggle>().isOn = true;
            Assert.False(journal.GetComponent<QuestJournalUIView>().QuestJournal.IsActive);
            Assert.True(journal.GetComponent<CharacterJournalUIView>().CharacterJournal.IsActive);
            Assert.True(journal.transform.Find("UIContainer").gameObject.activeSelf);

            journal.transform.Find("UIContainer/ButtonCloseJournal").GetComponent<Button>().onClick.Invoke();
            Assert.False(journal.JournalUI.IsActive);
            // The close button deactivates the journal and the sub-journal that was showing.
            Assert.False(journal.GetComponent<CharacterJournalUIView>().CharacterJournal.IsActive);
        }

        [Fact]
        public void AQuestsEndUnlocksItsJournalInfoAndCharacterEntryWithNoticesAndGameMessage()
        {
            TestKit.BootLevel();
            var notices = TestKit.Record<ShowNoticeInJournalCommand>();
            var messages = TestKit.Record<EnqueueGameMessageCommand>();
            var questJournal = Object.FindObjectOfType<QuestJournalUIView>().QuestJournal;
            // Seeds Hyde with one known entry so the quest's end can append a second.
            DialogueLua.SetActorField("Hyde", "CharInfoID", "Hyde1");
            var characters = Object.FindObjectOfType<CharacterJournalUIView>();
            var hydeTab = characters.transform.Find("UIContainer/Description/CharacterToggle/ToggleHyde").gameObject;
            // The Hyde tab in the character journal starts hidden.
            Assert.False(hydeTab.activeSelf);

            // Playing the first quest through to its end is what triggers every unlock asserted
            // below.
            TestKit.PlayFirstQuest();

            Assert.True(questJournal.ItemCollection.Single().IsUnlocked);
            Assert.True(questJournal.ItemCollection.Single().InfoCollection.Single().IsUnlocked);
            Assert.True(notices.First().ShouldShowQuestNotice);
            Assert.Contains(messages, m => m.MessageInfo.MessageType == GameMessageType.QuestJournal);
            Assert.True(characters.CharacterJournal.ItemCollection.Single(i => i.CharInfoID == "Hyde2").IsUnlocked);
            // The new entry is appended after the existing one with a comma, so Hyde1 becomes
            // Hyde1,Hyde2.
            Assert.Equal("Hyde1,Hyde2", DialogueLua.GetActorField("Hyde", "CharInfoID").AsString);
            Assert.Equal(FellowName.Hyde, characters.CharacterJournal.CurrentCharacter);
            Assert.Contains(notices, n => n.ShouldShowCharacterNotice);
            Assert.True(hydeTab.activeSelf);
        }

        [Fact]
        public void ALondonJournalItemUnlocksWithItsNoticeAndAchievement()
        {
            TestKit.BootLevel();
            var notices = TestKit.Record<ShowNoticeInJournalCommand>();
            var achievements = TestKit.Record<UnlockWelraviaAchievementCommand>();

            // Pipe is a known London item key, so the unlock goes through.
            TestKit.Publish(new UnlockLondonJournalItemCommand { ItemGDEKey = "LondonJournalItem_Pipe" });

            Assert.True(new GDEUser_LondonJournalItemData("LondonJournalItem_Pipe").isUnlocked);
            Assert.True(notices.Single().ShouldShowLondonNotice);
            // Two AboutLondon achievement commands are recorded for this one unlock.
            Assert.Equal(new[] { "AboutLondon", "AboutLondon" }, achievements.Select(a => a.AchievementName));
        }

        [Fact]
        public void AnUnknownLondonJournalItemIsLeftAlone()
        {
            TestKit.BootLevel();
            var notices = TestKit.Record<ShowNoticeInJournalCommand>();

            // An unknown key unlocks nothing and publishes no notice.
            TestKit.Publish(new UnlockLondonJournalItemCommand { ItemGDEKey = "LondonJournalItem_Nothing" });

            Assert.Empty(notices);
            Assert.False(new GDEUser_LondonJournalItemData("LondonJournalItem_Pipe").isUnlocked);
        }

        [Fact]
        public void TheCharacterJournalIsRestoredFromCompletedQuestsOnlyAfterTheFirstEnding()
        {
            TestKit.BootLevel();
            // Seeds the state the restore reads: Hyde knows only Hyde1, and Quest_1 is completed,
            // with entry 1 done and that entry's journal list naming a London item and the Hyde_2
            // character item.
            DialogueLua.SetActorField("Hyde", "CharInfoID", "Hyde1");
            DialogueLua.SetQuestField("Quest_1", "IsCompletedAtLeastOnce", true);
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1");
            DialogueLua.SetQuestField("Quest_1", "Entry_1_Journal", "LondonJournalItem_Pipe,CharacterJournalItem_Hyde_2");

            TestKit.Publish(new RestoreCharacterJournalCommand());
            // With no ending reached yet, the restore leaves CharInfoID unchanged.
            Assert.Equal("Hyde1", DialogueLua.GetActorField("Hyde", "CharInfoID").AsString);

            // Once endingCount is 1, the same restore appends Hyde2 from the completed entry's
            // list.
            new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData).endingCount = 1;
            TestKit.Publish(new RestoreCharacterJournalCommand());
            Assert.Equal("Hyde1,Hyde2", DialogueLua.GetActorField("Hyde", "CharInfoID").AsString);
        }

        [Fact]
        public void AQuestJournalReloadWithoutItsItemsLogsTheMissingItemInsteadOfFailing()
        {
            TestKit.BootLevel();
            var errors = new System.Collections.Generic.List<string>();
            // Collects only Error-level log lines, so other log output from the reload does not
            // affect the count.
            System.Action<string, LogType> log = (text, type) => { if (type == LogType.Error) errors.Add(text); };
            var view = Object.FindObjectOfType<QuestJournalUIView>();
            // Emptying the item collection makes the reload's item lookup fail.
            view.QuestJournal.ItemCollection.Clear();

            Debug.Logged += log;
            // The handler is detached in finally so it never outlives this test, even if the
            // reload throws.
            try { view.ExecuteReload(); }
            finally { Debug.Logged -= log; }

            // Exactly one error is logged, and the reload does not throw.
            Assert.Equal("Can't find match QuestJournalItem.", errors.Single());
        }

        [Fact]
        public void ThePadsRightBumperTurnsTheLondonJournalPageWhenTheRightButtonIsThere()
        {
            TestKit.BootLevel();
            var london = Object.FindObjectOfType<LondonJournalUIView>();
            var pages = london.transform.Find("UIContainer/ItemList/PageButtons");

            TestKit.Publish(new OpenLondonJournalUICommand { ItemName = "Pipe" });
            Assert.True(london.LondonJournal.IsActive);
            london.transform.Find("UIContainer/UpperCategory/ToggleChapter1").GetComponent<Toggle>().isOn = true; // the Pipe's chapter, 0
            // Page 1 of 2 in that chapter.
            Assert.Equal("1/2", pages.Find("TextPageIndex").GetComponent<TextMeshProUGUI>().text);

            // Hiding the left page button leaves the right one active, and the right bumper then
            // advances to page 2 of 2.
            pages.Find("ButtonLeft").gameObject.SetActive(false);
            london.OnControllDialog_SecondStep(XBoxControll.PressRB);
            Assert.Equal("2/2", pages.Find("TextPageIndex").GetComponent<TextMeshProUGUI>().text);
        }
    }
}
