using System.Linq;
using HedgehogTeam.EasyTouch;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class WorldTests
    {
        [Fact]
        public void PlayerWalksWhereTheScreenIsTappedOnlyWhenControllable()
        {
            WorldKit.BootLevel();
            var player = WorldKit.Place<BasePlayerView>("Player", Vector3.zero);
            WorldKit.SetStatus(GameStatus.Normal);
            Assert.Equal("Utterson", player.BasePlayer.NameInDB);

            EasyTouch.RaiseTouchUp(new Gesture { position = new Vector2(960 + 540, 540) });
            EngineLoop.RunFor(3f);
            Assert.Equal(5f, player.transform.position.x, 2);

            WorldKit.SetStatus(GameStatus.Event);
            Assert.False(player.BasePlayer.IsControllable);
            EasyTouch.RaiseTouchUp(new Gesture { position = new Vector2(960, 540) });
            EngineLoop.RunFor(3f);
            Assert.Equal(5f, player.transform.position.x, 2);
        }
    
        [Fact]
        public void WalkingIntoAnNPCsTriggerBoxShowsItsIconAndATapStartsTheQuest()
        {
            WorldKit.BootLevel();
            var player = WorldKit.Place<BasePlayerView>("Player", Vector3.zero);
            var npc = WorldKit.Place<BaseNPCView>("Poole", new Vector3(5f, 0f, 0f));
            WorldKit.SetStatus(GameStatus.Normal);
            var popups = TestKit.Record<ShowQuestPopupUICommand>();
            var icon = npc.transform.Find("TriggerIcon").GetComponent<TriggerIconNewVC>();
            Assert.False(icon.IsTriggerIconActive);

            WorldKit.WalkTo(player, new Vector2(4.5f, 0f));
            Assert.True(icon.IsTriggerIconActive);
            Assert.Equal("Quest/Poole", icon.ConversationInfo.Name);

            WorldKit.Tap(icon.gameObject);
            Assert.Equal(1, popups.Single().QuestInfo.EntryNum);
        }
    }
}
