/*
 * Opens the story review from the game HUD's button after one quest's dialogue has been played. It
 * then checks the chapter toggles, the quest list and the dialogue text the review shows.
 */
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
        [Fact]
        public void TheHudOpensTheStoryReviewOnTheLastQuestsDialogueWithChaptersUpToTheCurrentOne()
        {
            TestKit.BootLevel();
            // Chapter 1 is set before the quest is played, so only the first chapter's toggle is
            // expected to be shown and selected.
            DialogueLua.SetVariable("Chapter", 1);
            TestKit.PlayFirstQuest();
            var view = Object.FindObjectOfType<StoryReviewUIView>();
            var contents = view.transform.Find("UIContainer/Contents/PanelContents");

            Object.FindObjectOfType<GameHUDUIView>().transform.Find("UIContainer/GroupGameHUD/GroupTopSideUI/TweenParent/ButtonStoryReview")
                .GetComponent<Button>().onClick.Invoke();

            Assert.True(view.StoryReviewUI.IsActive);
            Assert.True(contents.Find("ToggleGroupChapter/ToggleChapter1").gameObject.activeSelf);
            Assert.False(contents.Find("ToggleGroupChapter/ToggleChapter2").gameObject.activeSelf);
            Assert.True(contents.Find("ToggleGroupChapter/ToggleChapter1").GetComponent<Toggle>().isOn);
            // Checks the quest's name in the list and two of its lines in the dialogue panel;
            // Contains allows the other text around those lines.
            Assert.Equal("The Door", contents.Find("PanelList/ScrollViewElementList/Viewport/Content/ToggleQuest1/TextName").GetComponent<TextMeshProUGUI>().text);
            Assert.Contains("Sir, a man trampled a girl.", contents.Find("PanelDialogue/ScrollViewDialogue/Viewport/Content/TextDialogue").GetComponent<TextMeshProUGUI>().text);
            Assert.Contains("I will look into it.", contents.Find("PanelDialogue/ScrollViewDialogue/Viewport/Content/TextDialogue").GetComponent<TextMeshProUGUI>().text);
        }
    }
}
