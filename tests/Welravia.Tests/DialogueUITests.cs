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

        private static T Find<T>(MMDialogueUI ui, string path) where T : Component => ui.transform.Find(path).GetComponent<T>();

        [Fact]
        public void AQuestConversationShowsItsLinesWithTheStatusPortraitTheSpeedButtonCyclesAndTheEndClosesTheUI()
        {
            var ui = Boot();
            Lua.Run("SetObjStatus(\"Character\", \"Poole\", \"Status_2\")");
            var trigger = new Trigger();
            TestKit.Publish(new FindValidConversationCommand { AvailableConversationList = "Quest/Poole", Sender = trigger });
            TestKit.Publish(new StartEventCommand { ConversationInfo = trigger.ConversationInfo, NoPopup = true });
            EngineLoop.RunFor(1.5f);

            Assert.Equal("Sir, a man trampled a girl.", ui.dialogue.npcSubtitle.line.text);
            Assert.Same(Find<TextMeshProUGUI>(ui, "PnlDialogue/PnlNPC/NPC/PnlSubtitle/TextSubtitle"), ui.dialogue.npcSubtitle.line);
            Assert.Equal("DI_Poole_Normal", Find<Image>(ui, "PnlDialogue/PnlNPC/NPC/Portrait/ImgIllustration").sprite.name);

            var speed = Find<Button>(ui, "PnlDialogue/ButtonTimeScale");
            Assert.True(speed.gameObject.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            var scales = new[] { 1.5f, 2f, 1f }.Select(_ => { speed.onClick.Invoke(); return Time.timeScale; }).ToArray();
            Assert.Equal(new[] { 1.5f, 2f, 1f }, scales);

            Find<Button>(ui, "PnlDialogue/PnlNPC/BtnContinueNPC").onClick.Invoke();
            EngineLoop.RunFor(1.5f);
            Assert.Equal("I will look into it.", ui.dialogue.pcSubtitle.line.text);
            Assert.True(ui.dialogue.pcSubtitle.line.gameObject.activeSelf);

            ui.dialogue.pcSubtitle.continueButton.onClick.Invoke();
            EngineLoop.RunFor(1f);
            Assert.False(DialogueManager.IsConversationActive);
            Assert.False(ui.dialogue.pcSubtitle.line.gameObject.activeSelf);
            Assert.False(speed.gameObject.activeSelf);
            Assert.Equal(GameStatus.Normal, MMTools.GameManager.GameStatus);
        }
    }
}
