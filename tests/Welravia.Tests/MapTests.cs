using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class MapTests
    {
        [Fact]
        public void TheMapOpensWithItsPiecesAndCloses()
        {
            JournalKit.BootLevel();
            var map = Object.FindObjectOfType<MapUIView>();

            TestKit.Publish(new ShowMapUICommand());
            Assert.True(map.MapUI.IsActive);
            TestKit.Publish(new CloseMapUICommand());
            Assert.False(map.MapUI.IsActive);
        }

        [Fact]
        public void ALevelGroupUnlocksWhenItsConditionHoldsAtTheCheck()
        {
            JournalKit.BootLevel(); // the database's LevelGroup_Soho opens on Variable["SohoOpen"] == true
            var messages = TestKit.Record<EnqueueGameMessageCommand>();
            var unlocked = TestKit.Record<LevelGroupUnlockedEvent>();

            Object.FindObjectOfType<MapUIView>().ExecuteCheckAndUnlockLevelGroup(true);
            Assert.Empty(unlocked);

            DialogueLua.SetVariable("SohoOpen", true);
            Object.FindObjectOfType<MapUIView>().ExecuteCheckAndUnlockLevelGroup(true);

            Assert.True(DialogueLua.GetLocationField("LevelGroup_Soho", "IsUnlocked").AsBool);
            Assert.Equal("LevelGroup_Soho", unlocked.Single().LevelGroupName);
            Assert.Equal(GameMessageType.LevelGroup, messages.Single().MessageInfo.MessageType);
        }
    }
}
