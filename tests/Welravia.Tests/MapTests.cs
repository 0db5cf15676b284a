/*
 * Drives the level map through the message bus. TestKit.BootLevel loads a level, TestKit.Publish
 * sends commands, and TestKit.Record collects the commands and events the map emits so the tests
 * can assert on them. The tests cover opening and closing the map, unlocking a level group once
 * its Lua condition holds, and which pieces show and where tapping them travels.
 */
using System.Linq;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests, which share global
    /// Lua variables and scene objects, never run in parallel.
    /// </summary>
    [Collection("Engine")]
    public class MapTests
    {
        [Fact]
        public void TheMapOpensWithItsPiecesAndCloses()
        {
            TestKit.BootLevel();
            var map = Object.FindObjectOfType<MapUIView>();

            TestKit.Publish(new ShowMapUICommand());
            Assert.True(map.MapUI.IsActive);
            TestKit.Publish(new CloseMapUICommand());
            Assert.False(map.MapUI.IsActive);
        }

        [Fact]
        public void ALevelGroupUnlocksWhenItsConditionHoldsAtTheCheck()
        {
            TestKit.BootLevel(); // the database's LevelGroup_Soho opens on Variable["SohoOpen"] == true
            var messages = TestKit.Record<EnqueueGameMessageCommand>();
            var unlocked = TestKit.Record<LevelGroupUnlockedEvent>();

            // This check runs before SohoOpen is set, so no unlock event may be recorded yet.
            Object.FindObjectOfType<MapUIView>().ExecuteCheckAndUnlockLevelGroup(true);
            Assert.Empty(unlocked);

            DialogueLua.SetVariable("SohoOpen", true);
            // The same check, run after the condition is true, does unlock the group. The Single
            // calls below also prove that the first check enqueued no game message.
            Object.FindObjectOfType<MapUIView>().ExecuteCheckAndUnlockLevelGroup(true);

            Assert.True(DialogueLua.GetLocationField("LevelGroup_Soho", "IsUnlocked").AsBool);
            Assert.Equal("LevelGroup_Soho", unlocked.Single().LevelGroupName);
            Assert.Equal(GameMessageType.LevelGroup, messages.Single().MessageInfo.MessageType);
        }

        [Fact]
        public void AnUnlockedPieceTravelsToTheGateOfItsLevelGroup()
        {
            TestKit.BootLevel();
            DialogueLua.SetVariable("CurLevelName", "UttersonsMansion");
            // The unlock flag is set directly, skipping the condition check, so Soho's button is
            // shown.
            DialogueLua.SetLocationField("LevelGroup_Soho", "IsUnlocked", true);
            var transition = TestKit.Record<SceneTransitionCommand>();
            var map = Object.FindObjectOfType<MapUIView>();

            TestKit.Publish(new ShowMapUICommand());
            var soho = Object.FindObjectsOfType<MapPieceView>().Single(p => p.name == "Soho");
            var mayfair = Object.FindObjectsOfType<MapPieceView>().Single(p => p.name == "Mayfair");
            Assert.True(soho.GetMapPieceButton().activeSelf);
            var westminster = Object.FindObjectsOfType<MapPieceView>().Single(p => p.name == "Westminster"); // locked before chapter 2
            Assert.False(westminster.GetMapPieceButton().activeSelf || westminster.transform.Find("ImagePoint").gameObject.activeSelf);
            Assert.True(mayfair.IsPlayerIconShow());

            // Tapping the piece that shows the player icon only closes the map, and no scene
            // transition is recorded.
            mayfair.GetMapPieceButton().GetComponent<Button>().onClick.Invoke();
            Assert.Empty(transition);
            Assert.False(map.MapUI.IsActive);

            // The map is reopened because the previous tap closed it. The transition names carry a
            // Level_ prefix: CurLevelName UttersonsMansion becomes Level_UttersonsMansion to
            // unload.
            TestKit.Publish(new ShowMapUICommand());
            soho.GetMapPieceButton().GetComponent<Button>().onClick.Invoke();
            Assert.Equal("Level_UttersonsMansion", transition.Single().UnloadSceneName);
            Assert.Equal("Level_Soho", transition.Single().LoadSceneName);
        }
    }
}
