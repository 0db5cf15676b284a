/*
 * Drives the achievement flow after a booted level, through published commands and UI button
 * clicks, and checks the results in several places: the GDE data flags, the Steam achievement
 * flag, the popup panels, and the recorded messages and illustration unlocks. Each test records
 * the command types it observes before acting. It reads results from GDE data objects built by
 * key, so every assert sees whatever state the earlier steps left in the shared engine.
 */
using System.Linq;
using GameDataEditor;
using TMPro;
using UnityEngine.UI;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so tests sharing the engine's
    /// static state never run at the same time.
    /// </summary>
    [Collection("Engine")]
    public class AchievementTests
    {
        [Fact]
        public void AnAchievementUnlocksOnSteamWithAMessageAndAllOfThemGiveTheIllust()
        {
            TestKit.BootLevel();
            // The recorders are made before anything is published, so each command sent as a
            // result is captured; Single later demands exactly one.
            var messages = TestKit.Record<EnqueueGameMessageCommand>();
            var illusts = TestKit.Record<UnlockIllustCommand>();

            // Unlocking one named achievement must set its data flag and the Steam flag and queue
            // exactly one Achievement message, while sending no illustration unlock.
            TestKit.Publish(new UnlockWelraviaAchievementCommand { AchievementName = "BeginningOfStory" });
            Assert.True(new GDEUser_AchievementItemData("Achievement_BeginningOfStory").isUnlocked);
            Assert.True(SteamUserStats.GetAchievement("BeginningOfStory", out var achieved) && achieved);
            Assert.Equal(GameMessageType.Achievement, messages.Single().MessageInfo.MessageType);
            Assert.Empty(illusts);

            // A single journal item is enough to complete AboutLondon here, and that achievement
            // sends one UnlockIllustCommand that also marks Illust_3 unlocked in the data.
            TestKit.Publish(new UnlockLondonJournalItemCommand { ItemGDEKey = "LondonJournalItem_Pipe" });
            Assert.True(new GDEUser_AchievementItemData("Achievement_AboutLondon").isUnlocked);
            Assert.Equal("Illust_3", illusts.Single().IllustID);
            Assert.True(new GDEGame_IllustDataData("Illust_3").isUnlocked);

            // Locking clears the data flag again; the Steam flag is not checked after it.
            TestKit.Publish(new LockWelraviaAchievementCommand { AchievementName = "BeginningOfStory" });
            Assert.False(new GDEUser_AchievementItemData("Achievement_BeginningOfStory").isUnlocked);
        }

        [Fact]
        public void OpeningWithACategoryShowsThatAchievementsPopupByItsOrder()
        {
            TestKit.BootLevel();
            var view = Object.FindObjectOfType<AchievementUIView>();
            var contents = view.transform.Find("UIContainer/PnlPopup/PnlBoard/Contents");

            // Opening with a category shows the popup at once and marks only that category's
            // achievement as verified; BeginningOfStory stays unverified.
            TestKit.Publish(new OpenAchievementUICommand { AchievementCategory = "AboutLondon" });

            Assert.True(view.AchievementUI.IsActive);
            Assert.True(view.transform.Find("UIContainer/PnlPopup").gameObject.activeSelf);
            // Button1 of LondonJournalButtonGroup is the first entry shown for the AboutLondon
            // category.
            Assert.True(contents.Find("LondonJournalButtonGroup/Button1").gameObject.activeSelf);
            Assert.True(new GDEUser_AchievementItemData("Achievement_AboutLondon").isVerified);
            Assert.False(new GDEUser_AchievementItemData("Achievement_BeginningOfStory").isVerified);
        }

        // From the start: Poole's quest unlocks the first achievement; the HUD opens the window, its grid button the popup.
        [Fact]
        public void AfterTheFirstQuestTheGridsFirstButtonShowsItsPopupAndUnlockedOnesCanBeHidden()
        {
            TestKit.BootLevel();
            TestKit.PlayFirstQuest();
            Assert.True(new GDEUser_AchievementItemData("Achievement_BeginningOfStory").isUnlocked);
            var view = Object.FindObjectOfType<AchievementUIView>();
            var ui = view.transform.Find("UIContainer");
            // Opening the window from the HUD button does not show the popup; only a grid button
            // does.
            Assert.False(ui.Find("PnlPopup").gameObject.activeSelf);
            TestKit.Child<Button>(Object.FindObjectOfType<GameHUDUIView>(), "GroupGameHUD/GroupTopSideUI/TweenParent/ButtonAchievement").onClick.Invoke();
            Assert.True(view.AchievementUI.IsActive);

            ui.Find("Buttons/Button1").GetComponent<Button>().onClick.Invoke();
            Assert.True(ui.Find("PnlPopup").gameObject.activeSelf);
            // The title is expected to read the achievement name with a Local_ prefix, exactly as
            // compared.
            Assert.Equal("Local_Achievement_BeginningOfStory", ui.Find("PnlPopup/PnlBoard/Contents/TextAchievementTitle").GetComponent<TextMeshProUGUI>().text);
            ui.Find("PnlPopup/PnlBoard/ButtonClosePopup").GetComponent<Button>().onClick.Invoke();
            Assert.False(ui.Find("PnlPopup").gameObject.activeSelf);

            // The hide-completion button hides unlocked entries: Button1, whose achievement was
            // just unlocked, goes inactive while Button2 stays active.
            ui.Find("ButtonHideCompletion").GetComponent<Button>().onClick.Invoke();
            Assert.False(ui.Find("Buttons/Button1").gameObject.activeSelf);
            Assert.True(ui.Find("Buttons/Button2").gameObject.activeSelf);
        }
    }
}
