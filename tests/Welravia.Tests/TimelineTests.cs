/*
 * Moves back on the timeline to an earlier quest. It then checks the quest log, the saved Lua
 * variable, the player indicator, and the events and commands the move publishes.
 */
using System.Linq;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class TimelineTests
    {
        private static Transform Node(string name)
        {
            return Object.FindObjectOfType<TimelineUIView>().transform
                .Find("UIContainer/PanelBackground/PanelTimeline/ScrollViewTimeline/Viewport/Contents/" + name);
        }

        [Fact]
        public void MovingToAQuestShiftsTimeBackToItsLevel()
        {
            TestKit.BootLevel();
            // The save data's ending count is set to 1 before the quests are played.
            new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData).endingCount = 1;
            TestKit.PlayFirstQuest();
            TestKit.PlayFirstQuest(); // its second entry completes it
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Quest_1"));
            var view = Object.FindObjectOfType<TimelineUIView>();
            // The recorders start after the quests, so each Single() counts only what the move
            // itself publishes.
            var popups = TestKit.Record<ShowModalPopupCommand>();
            var shifts = TestKit.Record<TimeShiftEvent>();
            var transitions = TestKit.Record<SceneTransitionCommand>();
            Assert.True(Node("Quest_2").Find("UpperIcon/ImagePlayerIndicator").gameObject.activeSelf);

            TestKit.Publish(new OpenTimelineUICommand());
            Assert.True(view.TimelineUI.IsActive);
            Node("Quest_1").Find("Icon/ButtonIcon").GetComponent<Button>().onClick.Invoke();
            // Confirms the popup through its first button's callback; the move happens there, with
            // no frames run afterwards.
            popups.Single().Button1Callback();

            // Both quests return to Unassigned, and the indicator moves from Quest_2 back to
            // Quest_1.
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestState("Quest_1"));
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestState("Quest_2"));
            Assert.Equal("Quest_1", DialogueLua.GetVariable("LastSavedQuestMainName").AsString);
            Assert.Equal("Quest_1", view.TimelineUI.CurPlayerIndicatorQuestMainName);
            Assert.False(view.TimelineUI.IsActive);
            Assert.Equal("Quest_1", shifts.Single().TargetQuestMainName);
            Assert.Equal("Level_UttersonsMansion", transitions.Single().LoadSceneName);
        }
    }
}
