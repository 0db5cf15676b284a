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
        public void ALevelGroupUnlocksWhenItsConditionHoldsAtTheCheck()
        {
            JournalKit.BootLevel("{ \"locations\": [ { \"fields\": { \"Name\": \"LevelGroup_Soho\", \"IsUnlocked\": false, "
                + "\"OpenCondition\": \"Variable[\\\"SohoOpen\\\"] == true\" } } ] }");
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
