using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class StoryReviewTests
    {
        private const string Conversation = "{ \"conversations\": [ { \"id\": 1, \"fields\": { \"Title\": \"Quest/Utterson\" }, \"entries\": [ "
            + "{ \"id\": 0, \"fields\": { \"Title\": \"START\" }, \"links\": [ 1 ] }, "
            + "{ \"id\": 1, \"fields\": { \"Title\": \"Quest_1_1\" }, \"links\": [ 2 ] }, "
            + "{ \"id\": 2, \"actor\": 999, \"fields\": { \"Title\": \"Line\", \"Dialogue Text\": \"A fog lies on London.\" }, \"links\": [] } ] } ] }";

        [Fact]
        public void TheHudOpensTheStoryReviewOnTheLastQuestsDialogueWithChaptersUpToTheCurrentOne()
        {
            JournalKit.BootLevel(Conversation);
            DialogueLua.SetVariable("Chapter", 1);
            DialogueLua.SetVariable("LastSavedQuestMainName", "Quest_1");
            DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", "Quest_1");
            DialogueLua.SetQuestField("Quest_1", "EntryCompletedAtLeastOnceList", "1");
            var view = Object.FindObjectOfType<StoryReviewUIView>();
            var contents = view.transform.Find("UIContainer/Contents/PanelContents");

            Object.FindObjectOfType<GameHUDUIView>().transform.Find("UIContainer/GroupGameHUD/GroupTopSideUI/TweenParent/ButtonStoryReview")
                .GetComponent<Button>().onClick.Invoke();

            Assert.True(view.StoryReviewUI.IsActive);
            Assert.True(contents.Find("ToggleGroupChapter/ToggleChapter1").gameObject.activeSelf);
            Assert.False(contents.Find("ToggleGroupChapter/ToggleChapter2").gameObject.activeSelf);
            Assert.True(contents.Find("ToggleGroupChapter/ToggleChapter1").GetComponent<Toggle>().isOn);
            Assert.Equal("First", contents.Find("PanelList/ScrollViewElementList/Viewport/Content/ToggleQuest1/TextName").GetComponent<TextMeshProUGUI>().text);
            Assert.Contains("A fog lies on London.", contents.Find("PanelDialogue/ScrollViewDialogue/Viewport/Content/TextDialogue").GetComponent<TextMeshProUGUI>().text);
        }
    }
}
