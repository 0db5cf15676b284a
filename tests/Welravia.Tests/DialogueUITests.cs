/*
 * Plays a quest conversation through the game's dialogue UI and checks subtitles, portraits,
 * background layers, the speed button and closing at set points in engine time. Each test boots
 * and sets the character status in Lua. It then publishes FindValidConversationCommand with a
 * Trigger as sender, and passes the ConversationInfo that lands in the Trigger to
 * StartEventCommand with NoPopup set. So the find must come before the start. EngineLoop.RunFor
 * advances simulated seconds so that lines and timed sequence steps have run before each
 * assertion.
 */
using System.Linq;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.UI;
using Welravia.Example;
using Xunit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class DialogueUITests
    {
        /// <summary>
        /// A minimal IConversationTrigger: only a settable holder for the conversation the find
        /// command picks.
        /// </summary>
        private class Trigger : IConversationTrigger
        {
            public ConversationInfo ConversationInfo { get; set; }
        }

        private static MMDialogueUI Boot()
        {
            Program.Boot();
            EngineLoop.Step();
            return Object.FindObjectOfType<MMDialogueUI>();
        }

        /// <summary>
        /// Resolves a slash path from the dialogue UI root and returns that object's component of
        /// type T.
        /// </summary>
        private static T Find<T>(MMDialogueUI ui, string path) where T : Component => ui.transform.Find(path).GetComponent<T>();

        [Fact]
        public void AQuestConversationShowsItsLinesWithTheStatusPortraitTheSpeedButtonCyclesAndTheEndClosesTheUI()
        {
            var ui = Boot();
            // The character status is set before the conversation is searched for.
            Lua.Run("SetObjStatus(\"Character\", \"Poole\", \"Status_2\")");
            var trigger = new Trigger();
            TestKit.Publish(new FindValidConversationCommand { AvailableConversationList = "Quest/Poole", Sender = trigger });
            TestKit.Publish(new StartEventCommand { ConversationInfo = trigger.ConversationInfo, NoPopup = true });
            // After 1.5 seconds the first NPC line is shown.
            EngineLoop.RunFor(1.5f);

            Assert.Equal("Sir, a man trampled a girl.", ui.dialogue.npcSubtitle.line.text);
            // Assert.Same checks that the UI's subtitle field points at that exact scene text
            // object, not only at equal text.
            Assert.Same(Find<TextMeshProUGUI>(ui, "PnlDialogue/PnlNPC/NPC/PnlSubtitle/TextSubtitle"), ui.dialogue.npcSubtitle.line);
            // The portrait sprite is expected as "DI_" + character + "_Normal".
            Assert.Equal("DI_Poole_Normal", Find<Image>(ui, "PnlDialogue/PnlNPC/NPC/Portrait/ImgIllustration").sprite.name);

            var speed = Find<Button>(ui, "PnlDialogue/ButtonTimeScale");
            Assert.True(speed.gameObject.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            // The three array values only set how many clicks happen. Each click reads
            // Time.timeScale right away, and the speed goes 1 to 1.5 to 2 and back to 1.
            var scales = new[] { 1.5f, 2f, 1f }.Select(_ => { speed.onClick.Invoke(); return Time.timeScale; }).ToArray();
            Assert.Equal(new[] { 1.5f, 2f, 1f }, scales);

            // Continuing from the NPC panel leads to the player's reply.
            Find<Button>(ui, "PnlDialogue/PnlNPC/BtnContinueNPC").onClick.Invoke();
            EngineLoop.RunFor(1.5f);
            Assert.Equal("I will look into it.", ui.dialogue.pcSubtitle.line.text);
            Assert.Same(Find<TextMeshProUGUI>(ui, "PnlDialogue/PnlPC/PC/PnlSubtitle/TextSubtitle"), ui.dialogue.pcSubtitle.line);
            Assert.True(ui.dialogue.pcSubtitle.line.gameObject.activeSelf);

            // Continuing the last line ends the conversation. The reply and the speed button are
            // hidden, and the game status returns to Normal.
            ui.dialogue.pcSubtitle.continueButton.onClick.Invoke();
            EngineLoop.RunFor(1f);
            Assert.False(DialogueManager.IsConversationActive);
            Assert.False(ui.dialogue.pcSubtitle.line.gameObject.activeSelf);
            Assert.False(speed.gameObject.activeSelf);
            Assert.Equal(GameStatus.Normal, MMTools.GameManager.GameStatus);
        }

        [Fact]
        public void ASequenceSetsThePortraitTheBackgroundItsStepTheItemTheNarrationHeightContinuesAndClearsTheBackground()
        {
            var ui = Boot();
            Lua.Run("SetObjStatus(\"Character\", \"Poole\", \"Status_2\")");
            var trigger = new Trigger();
            TestKit.Publish(new FindValidConversationCommand { AvailableConversationList = "Quest/Poole", Sender = trigger });
            TestKit.Publish(new StartEventCommand { ConversationInfo = trigger.ConversationInfo, NoPopup = true });
            EngineLoop.RunFor(1.5f);
            var portrait = Find<Image>(ui, "PnlDialogue/PnlNPC/NPC/Portrait/ImgIllustration");
            var layer1 = Find<Image>(ui, "PnlDialogue/PnlBackground/Layer1");
            var layer2 = Find<Image>(ui, "PnlDialogue/PnlBackground/Layer2");

            // Commands without an @ run at once. StepDialogueBackground runs at 2 seconds,
            // ClearDialogueBackground at 4 and Continue at 6.
            DialogueManager.PlaySequence("SetDialoguePortrait(Poole, Angry, true, Fire); SetDialogueBackground(Sprite_DialogueBG_Street); " +
                "ShowDialogueItem(Letter); MoveNarrationHeight(120); StepDialogueBackground()@2; ClearDialogueBackground()@4; Continue()@6");
            // At 1.2 seconds the immediate commands have run and the step at 2 has not.
            EngineLoop.RunFor(1.2f);
            Assert.Equal("DI_Poole_Angry", portrait.sprite.name);
            Assert.True(portrait.gameObject.activeSelf);
            // The side illustration is used; the center one stays hidden.
            Assert.False(Find<Image>(ui, "PnlDialogue/PnlNPC/NPC/Portrait/ImgIllustrationCenter").gameObject.activeSelf);
            // The mood argument Fire selects "DI_BG_Fire" behind the portrait.
            Assert.Equal("DI_BG_Fire", Find<Image>(ui, "PnlDialogue/PnlNPC/NPC/Portrait/ImgBackground").sprite.name);
            Assert.True(layer1.enabled);
            // The sprite name loses its "Sprite_" prefix: "Sprite_DialogueBG_Street" shows as
            // "DialogueBG_Street".
            Assert.Equal("DialogueBG_Street", layer1.sprite.name);
            Assert.Equal(1f, layer1.color.a);
            Assert.Equal("DI_Letter", Find<Image>(ui, "PnlDialogue/PnlDialogueItem/ImgDialogueItem").sprite.name);
            Assert.True(ui.transform.Find("PnlDialogue/PnlDialogueItem").gameObject.activeSelf);
            Assert.Equal(120f, ((RectTransform)ui.transform.Find("PnlDialogue/PnlNPC/Narration")).anchoredPosition.y);

            // At 2.7 seconds the step has run, and layer 2 carries the same background scaled
            // above 1.
            EngineLoop.RunFor(1.5f);
            Assert.True(layer2.enabled);
            Assert.Equal("DialogueBG_Street", layer2.sprite.name);
            Assert.True(layer2.transform.localScale.x > 1f);

            // At 5.2 seconds the clear has run: the item panel is hidden and layer 1 is disabled
            // with no sprite. Continue, due at 6, hasn't run, so the NPC line is still shown.
            EngineLoop.RunFor(2.5f);
            Assert.False(ui.transform.Find("PnlDialogue/PnlDialogueItem").gameObject.activeSelf);
            Assert.False(layer1.enabled);
            Assert.Null(layer1.sprite);
            Assert.Equal("Sir, a man trampled a girl.", ui.dialogue.npcSubtitle.line.text);

            // At 6.2 seconds Continue has moved the conversation on to the player's reply.
            EngineLoop.RunFor(1f);
            Assert.Equal("I will look into it.", ui.dialogue.pcSubtitle.line.text);
        }

        [Fact]
        public void ContinueAndCloseBeforeAnyLineAreHarmlessAndAnUnsetTimeScaleKeepsTheGameRunning()
        {
            var ui = Boot();
            // Continue and Close run before any conversation exists and must not throw.
            TestKit.Publish(new OnContinueDialogueCommand());
            ui.Close();

            // A DialogueTimeScale of 0 leaves Time.timeScale at 1 once the conversation runs, so
            // zero doesn't pause the game.
            DialogueLua.SetVariable("DialogueTimeScale", 0);
            var trigger = new Trigger();
            TestKit.Publish(new FindValidConversationCommand { AvailableConversationList = "Quest/Poole", Sender = trigger });
            TestKit.Publish(new StartEventCommand { ConversationInfo = trigger.ConversationInfo, NoPopup = true });
            EngineLoop.RunFor(1.5f);
            Assert.True(DialogueManager.IsConversationActive);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("Sir, a man trampled a girl.", ui.dialogue.npcSubtitle.line.text);
        }
    }
}
