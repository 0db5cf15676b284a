using System.Linq;
using GameDataEditor;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class AchievementTests
    {
        [Fact]
        public void AnAchievementUnlocksOnSteamWithAMessageAndAllOfThemGiveTheIllust()
        {
            JournalKit.BootLevel();
            TestKit.Publish(new LoadAllDataCommand());
            var messages = TestKit.Record<EnqueueGameMessageCommand>();
            var illusts = TestKit.Record<UnlockIllustCommand>();

            TestKit.Publish(new UnlockWelraviaAchievementCommand { AchievementName = "FirstCase" });
            Assert.True(new GDEUser_AchievementItemData("Achievement_FirstCase").isUnlocked);
            Assert.True(SteamUserStats.GetAchievement("FirstCase", out var achieved) && achieved);
            Assert.Equal(GameMessageType.Achievement, messages.Single().MessageInfo.MessageType);
            Assert.Empty(illusts);

            TestKit.Publish(new UnlockLondonJournalItemCommand { ItemGDEKey = "LondonJournalItem_Pipe" });
            Assert.True(new GDEUser_AchievementItemData("Achievement_AboutLondon").isUnlocked);
            Assert.Equal("Illust_3", illusts.Single().IllustID);
            Assert.True(new GDEGame_IllustDataData("Illust_3").isUnlocked);

            TestKit.Publish(new LockWelraviaAchievementCommand { AchievementName = "FirstCase" });
            Assert.False(new GDEUser_AchievementItemData("Achievement_FirstCase").isUnlocked);
        }

        [Fact]
        public void OpeningWithACategoryShowsThatAchievementsPopupByItsOrder()
        {
            JournalKit.BootLevel();
            TestKit.Publish(new LoadAllDataCommand());
            var view = Object.FindObjectOfType<AchievementUIView>();
            var contents = view.transform.Find("UIContainer/PnlPopup/PnlBoard/Contents");

            TestKit.Publish(new OpenAchievementUICommand { AchievementCategory = "AboutLondon" });

            Assert.True(view.AchievementUI.IsActive);
            Assert.True(view.transform.Find("UIContainer/PnlPopup").gameObject.activeSelf);
            Assert.True(contents.Find("LondonJournalButtonGroup/Button1").gameObject.activeSelf);
            Assert.True(new GDEUser_AchievementItemData("Achievement_AboutLondon").isVerified);
            Assert.False(new GDEUser_AchievementItemData("Achievement_FirstCase").isVerified);
        }
    }
}
