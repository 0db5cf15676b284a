using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Welravia.Example;
using Xunit;
using static Welravia.Tests.TestKit;
using static EncryptedStorage;

namespace Welravia.Tests
{
    /// <summary>
    /// Shares the engine with the other "Engine" tests, so these tests run one at a time.
    /// </summary>
    [Collection("Engine")]
    public class PromotionTests
    {
        /// <summary>
        /// Buying this product ends the promotion.
        /// </summary>
        private const string PromotionProduct = "dorvivex.jekyllandhyde.package1dc";

        /// <summary>
        /// Returns the status to Normal and runs 0.1 s so that actions queued until the player is
        /// free get played.
        /// </summary>
        private static void BackToNormal()
        {
            TestKit.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Normal });
            EngineLoop.RunFor(0.1f);
        }

        [Fact]
        public void PromotionShowsItsHudAndPopupAndEndsWhenItsProductIsBought()
        {
            var starts = StartNewGame();
            var game = GameManager;
            var hud = Object.FindObjectOfType<PromotionHUDView>();
            var root = Object.FindObjectOfType<PromotionPopupRootView>();
            var popup = root.promotionPopupViews.Single();
            // Before chapter 2 the promotion HUD is hidden.
            Assert.False(hud.GameHUDUI.IsActive);

            Lua.Run("SetChapter(2)"); // in a conversation; the chapter's intro plays at the next level's start
            DialogueManager.PlaySequence("ChangeLevel(Soho)");
            RunUntilLevelStarted(starts, 2);
            Assert.True(hud.GameHUDUI.IsActive);
            EngineLoop.Step();
            BackToNormal(); // the first of the queued actions, played at the level start, is done
            Assert.True(root.BasePopupUI.IsActive);
            Assert.True(popup.gameObject.activeSelf);
            // The promotion popup shows once the first queued action is done, and sets the status
            // to Popup.
            Assert.Equal(GameStatus.Popup, game.GameStatus);

            EngineLoop.RunFor(0.1f);
            popup.transform.Find("UIContainer/CloseButton").GetComponent<Button>().onClick.Invoke();
            Assert.False(root.BasePopupUI.IsActive);
            // Closing a popup opened from Normal returns the status to Normal.
            Assert.Equal(GameStatus.Normal, game.GameStatus);

            // Tapping the HUD reopens the popup.
            hud.transform.Find("UIContainer").GetComponent<Button>().onClick.Invoke();
            Assert.True(root.BasePopupUI.IsActive);
            // Clicking purchase only starts the purchase: nothing is owned and the HUD stays until
            // the store confirms.
            popup.transform.Find("UIContainer/Bottom/PurchaseButton").GetComponent<Button>().onClick.Invoke();
            Assert.False(IsStoreProductPurchased(PromotionProduct));
            Assert.True(hud.GameHUDUI.IsActive);

            // Only the confirmed purchase hides the HUD. It also stores the flag that marks the
            // promotion as over.
            Assert.True(PurchasingStandIn.ConfirmPurchase(PromotionProduct));
            Assert.False(hud.GameHUDUI.IsActive);
            Assert.True(ObscuredPrefs.GetBool("Key_IsPromotionOver_AllinonePackage"));
        }

        [Fact]
        public void NoPromotionBeforeItsChapterOrWhenTheFullPackageIsOwned()
        {
            var starts = StartNewGame();
            var hud = Object.FindObjectOfType<PromotionHUDView>();
            var shown = TestKit.Record<ShowPromotionHUDCommand>();
            Assert.False(hud.GameHUDUI.IsActive);

            // Owning the full package suppresses the promotion even in its chapter.
            AddProductToPurchasedStoreProductList("dorvivex.jekyllandhyde.package1");
            Lua.Run("SetChapter(2)");
            DialogueManager.PlaySequence("ChangeLevel(Soho)");
            RunUntilLevelStarted(starts, 2);
            // Shows the chapter was reached, so the missing HUD is due to the package and not the
            // chapter.
            Assert.Equal(2, DialogueLua.GetVariable("Chapter").AsInt);
            Assert.Empty(shown);
            Assert.False(hud.GameHUDUI.IsActive);
        }

        [Fact]
        public void CrownEventHudOpensThePopupWhoseButtonGrantsTheRewardOnce()
        {
            var game = BootLevel();
            var status = game.GameStatus;
            var events = TestKit.Record<CrownEventEvent>();
            var hud = Object.FindObjectOfType<CrownEventHUDView>();
            var popup = Object.FindObjectOfType<CrownEventPopupUIView>();
            TestKit.Publish(new ShowCrownEventHUDCommand { CrownEventGDEData = new GDEGame_CrownEventData("CrownEvent_Chapter1") });
            Assert.True(hud.GameHUDUI.IsActive);

            hud.transform.Find("UIContainer").GetComponent<Button>().onClick.Invoke();
            Assert.True(popup.CrownEventPopupUI.IsActive);
            Assert.Equal(GameStatus.Popup, game.GameStatus);
            var receive = popup.transform.Find("UIContainer/PanelBackground/ReceiveButton").GetComponent<Button>();
            Assert.True(receive.interactable);
            // Gold before the reward; receiving adds exactly 50.
            int gold = GetCurrency(CurrencyType.GOLD);

            receive.onClick.Invoke();
            Assert.Equal(gold + 50, GetCurrency(CurrencyType.GOLD));
            // The reward can be taken once: the button disables, and the flag is read back through
            // a new data object for the same key.
            Assert.False(receive.interactable);
            Assert.True(new GDEGame_CrownEventData("CrownEvent_Chapter1").didGetReward);
            // GetReward comes before End, and End hides the HUD.
            Assert.Equal(new[] { CrownEventState.GetReward, CrownEventState.End }, events.Select(e => e.CrownEventState));
            Assert.False(hud.GameHUDUI.IsActive);

            popup.transform.Find("UIContainer/PanelBackground/CloseButton").GetComponent<Button>().onClick.Invoke();
            Assert.False(popup.CrownEventPopupUI.IsActive);
            Assert.Equal(status, game.GameStatus);
        }

        [Fact]
        public void OperaPromotionPopupLinksOutAndCanBeSilenced()
        {
            var game = BootLevel();
            var status = game.GameStatus;
            var opera = Object.FindObjectOfType<OperaPromotionUIView>();
            var neverAgain = opera.transform.Find("UIContainer/Panel/ToggleNeverShowAgain");
            // Compared as a count relative to this point, because the list may already hold
            // entries.
            int opened = Application.OpenedURLs.Count;

            // This option hides the never-show-again toggle; without it the toggle is visible.
            TestKit.Publish(new ShowOperaPromotionUICommand { HideNeverShowAgainOption = true });
            Assert.True(opera.OperaPromotionUI.IsActive);
            Assert.Equal(GameStatus.Popup, game.GameStatus);
            Assert.False(neverAgain.gameObject.activeSelf);
            opera.transform.Find("UIContainer/Panel/ButtonOperaLink").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(opened + 1, Application.OpenedURLs.Count);
            opera.transform.Find("UIContainer/Panel/ButtonClose").GetComponent<Button>().onClick.Invoke();
            Assert.False(opera.OperaPromotionUI.IsActive);
            Assert.Equal(status, game.GameStatus);

            TestKit.Publish(new ShowOperaPromotionUICommand());
            Assert.True(neverAgain.gameObject.activeSelf);
            neverAgain.GetComponent<Toggle>().isOn = true;
            // Ticking the toggle writes the preference at once, without closing.
            Assert.True(ObscuredPrefs.GetBool("Key_KickstarterPopupNeverShowAgain"));
        }

        [Fact]
        public void StoryQueuesTheOperaPromotionUntilThePlayerIsFreeButNotAfterAnEnding()
        {
            var game = BootLevel();
            var opera = Object.FindObjectOfType<OperaPromotionUIView>();
            TestKit.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Event }); // the story's sequence plays in a conversation
            // While the status is Event the sequence does not open the popup; it is queued until
            // the player is back in Normal.
            DialogueManager.PlaySequence("ShowOperaPromotionUI()");
            EngineLoop.RunFor(0.1f);
            Assert.False(opera.OperaPromotionUI.IsActive);
            BackToNormal();
            Assert.True(opera.OperaPromotionUI.IsActive);
            Assert.False(opera.transform.Find("UIContainer/Panel/ToggleNeverShowAgain").gameObject.activeSelf);

            BootLevel();
            // Recorded after the new boot, so only shows from here on count.
            var shown = TestKit.Record<ShowOperaPromotionUICommand>();
            // Once any ending has been reached, the queued promotion is dropped.
            new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData).endingCount = 1;
            DialogueManager.PlaySequence("ShowOperaPromotionUI()");
            EngineLoop.RunFor(0.1f);
            BackToNormal();
            Assert.Empty(shown);
        }
    }
}
