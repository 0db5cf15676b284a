/*
 * Exercises the in-level HUD: the game message queue, timed fading containers, the system toast,
 * the HUD buttons and their badge, the teatime hint flow, the ads button and the currency counter.
 * Most tests start with BootLevel. SetStatus publishes a GameStatusChangeCommand so a test can
 * move the game between Event, Normal and Popup, which decides whether messages and the HUD show.
 * Timed checks advance EngineLoop by set seconds, and recorders are taken before the action.
 * StartWithoutFreeTea saves zero free cups before a restart, for the paid teatime paths.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.UI;
using Welravia.Example;
using Xunit;
using static Welravia.Tests.TestKit;

namespace Welravia.Tests
{
    [Collection("Engine")]
    public class HUDTests
    {
        private static void SetStatus(GameStatus status)
        {
            TestKit.Publish(new GameStatusChangeCommand { NextStatus = status });
        }

        [Fact]
        public void GameMessagesWaitForTheNormalStatusThenShowAndFade()
        {
            BootLevel();
            var view = Object.FindObjectOfType<GameMessageUIView>();
            var pieces = view.BaseGameMessageUI.GameMessagePieceCollection;
            // Three message pieces are available.
            Assert.Equal(3, pieces.Count);
            // Switching to Event first keeps the queued messages from showing.
            SetStatus(GameStatus.Event);

            TestKit.Publish(new EnqueueGameMessageCommand { MessageInfo = new GameMessageInfo { MessageType = GameMessageType.QuestJournal, Message = "Journal" } });
            TestKit.Publish(new EnqueueGameMessageCommand { MessageInfo = new GameMessageInfo { MessageType = GameMessageType.Achievement, Message = "Medal" } });
            EngineLoop.RunFor(1f);
            // During Event, no piece shows even after one second.
            Assert.All(pieces, p => Assert.False(p.IsActive));

            SetStatus(GameStatus.Normal);
            EngineLoop.RunFor(0.5f);
            // The achievement message fills the first active piece and the journal one the second,
            // the reverse of the enqueue order. The journal text carries its message in single
            // quotes.
            var shown = pieces.Where(p => p.IsActive).Select(p => p.TextMessage.text).ToList();
            Assert.Equal(2, shown.Count);
            Assert.StartsWith("Local_GameMessage_Achievement", shown[0]);
            Assert.Contains("'Journal'", shown[1]);

            // Six seconds later every piece has faded out.
            EngineLoop.RunFor(6f);
            Assert.All(pieces, p => Assert.False(p.IsActive));
        }

        [Fact]
        public void AtMostThreeGameMessagesShowAtOnceAndAPopupPausesThem()
        {
            BootLevel();
            var pieces = Object.FindObjectOfType<GameMessageUIView>().BaseGameMessageUI.GameMessagePieceCollection;
            SetStatus(GameStatus.Event);
            // Four messages are queued for three pieces.
            foreach (var name in new[] { "Soho", "Whitechapel", "Mayfair", "Limehouse" })
                TestKit.Publish(new EnqueueGameMessageCommand { MessageInfo = new GameMessageInfo { MessageType = GameMessageType.LevelGroup, Message = name } });

            SetStatus(GameStatus.Normal);
            EngineLoop.RunFor(0.5f);
            // Three show, and the fourth waits.
            Assert.Equal(3, pieces.Count(p => p.IsActive));
            Assert.DoesNotContain(pieces, p => p.TextMessage.text.Contains("Limehouse"));

            // Under Popup, all three are still shown after eight seconds, longer than the six that
            // clear them in Normal.
            SetStatus(GameStatus.Popup);
            EngineLoop.RunFor(8f);
            Assert.Equal(3, pieces.Count(p => p.IsActive));

            // Returning to the previous status lets the shown messages finish, and the fourth
            // takes a freed piece.
            TestKit.Publish(new GameStatusChangeToPrevStatusCommand());
            EngineLoop.RunFor(6f);
            Assert.Contains(pieces, p => p.IsActive && p.TextMessage.text.Contains("Limehouse"));
        }

        [Fact]
        public void TimeLevelAndSaveMessagesFadeTheirOwnContainers()
        {
            BootLevel();
            var view = Object.FindObjectOfType<GameMessageUIView>();
            var time = Child<CanvasGroup>(view, "TimeMessageUI/TimeMessageContainer");
            var level = Child<CanvasGroup>(view, "LevelMessageUI/LevelMessageContainer");
            var save = Child<CanvasGroup>(view, "SaveMessageUI/SaveMessageContainer");
            // The alphas are zeroed first, so the rise to 1 comes from the commands.
            time.alpha = level.alpha = save.alpha = 0;

            TestKit.Publish(new ShowTimeMessageCommand { Message = "1886, London" });
            TestKit.Publish(new LevelMessageCommand { Message = "Soho" });
            TestKit.Publish(new ShowSaveMessageCommand());
            EngineLoop.RunFor(1.2f);
            Assert.Equal("1886, London", Child<TMPro.TextMeshProUGUI>(view, "TimeMessageUI/TimeMessageContainer/TextTimeMessage").text);
            Assert.Equal("Soho", Child<TMPro.TextMeshProUGUI>(view, "LevelMessageUI/LevelMessageContainer/TextLevelMessage").text);
            // Alphas are compared to two decimal places.
            Assert.Equal(1f, time.alpha, 2);
            Assert.Equal(1f, level.alpha, 2);
            Assert.Equal(1f, save.alpha, 2);

            EngineLoop.RunFor(5f);
            Assert.Equal(0f, time.alpha, 2);
            Assert.Equal(0f, level.alpha, 2);
            Assert.Equal(0f, save.alpha, 2);
        }

        [Fact]
        public void SystemMessageToastShowsItsText()
        {
            BootLevel();
            var toast = Object.FindObjectOfType<BaseSystemMessageUIView>();
            TestKit.Publish(new ShowSystemMessageCommand { Message = "Saved" });
            // The toast is active at once, with no engine step.
            Assert.True(toast.BaseSystemMessageUI.IsActive);
            Assert.True(toast.transform.Find("UIContainer").gameObject.activeSelf);
            Assert.Equal("Saved", Child<TMPro.TextMeshProUGUI>(toast, "PnlSystemMessage/TextMessage").text);
        }

        [Fact]
        public void HUDButtonsOpenTheirScreensAndNewBadgesShowWhenBackToNormal()
        {
            var gameManager = BootLevel();
            var hud = Object.FindObjectOfType<GameHUDUIView>();
            var journal = TestKit.Record<OpenJournalUICommand>();
            var map = TestKit.Record<ShowMapUICommand>();
            var review = TestKit.Record<OpenStoryReviewUICommand>();
            var achievements = TestKit.Record<OpenAchievementUICommand>();
            var gallery = TestKit.Record<OpenIllustGalleryUICommand>();
            // Shared path prefix of the top HUD buttons.
            var buttons = "GroupGameHUD/GroupTopSideUI/TweenParent/";
            SetStatus(GameStatus.Normal);
            Assert.True(hud.GameHUDUI.IsActive);

            SetStatus(GameStatus.Event);
            // The HUD hides during Event.
            Assert.False(hud.GameHUDUI.IsActive);
            // The badge is requested during Event and then hidden by hand. It is back once the
            // status returns to Normal, so the badge is applied on that return.
            TestKit.Publish(new ShowJournalUINewNoticeCommand());
            var badge = Child<Transform>(hud, buttons + "ButtonJournal/ImageNotice").gameObject;
            badge.SetActive(false);
            SetStatus(GameStatus.Normal);
            Assert.True(hud.GameHUDUI.IsActive);
            Assert.True(badge.activeSelf);

            Child<Button>(hud, buttons + "ButtonJournal").onClick.Invoke();
            Assert.Single(journal);
            // Opening the journal clears its badge.
            Assert.False(badge.activeSelf);
            Child<Button>(hud, buttons + "ButtonMap").onClick.Invoke();
            Child<Button>(hud, buttons + "ButtonStoryReview").onClick.Invoke();
            Child<Button>(hud, buttons + "ButtonAchievement").onClick.Invoke();
            Child<Button>(hud, buttons + "ButtonIllustGallery").onClick.Invoke();
            Assert.Single(map);
            Assert.Single(review);
            // The achievement screen opens with an empty category.
            Assert.Equal(string.Empty, achievements.Single().AchievementCategory);
            Assert.Single(gallery);

            var bottom = hud.transform.Find("_bottomGroup").gameObject;
            // The bottom group starts hidden, and ButtonRB shows it.
            Assert.False(bottom.activeSelf);
            Child<Button>(hud, buttons + "ButtonRB").onClick.Invoke();
            Assert.True(bottom.activeSelf);
        }

        [Fact]
        public void TheLevelStartShowsTheDateAndLocationAndTheQuestLogTheQuestPlayed()
        {
            BootLevel();
            var date = Object.FindObjectOfType<DateAndLocationUIView>();
            var questLog = Object.FindObjectOfType<QuestLogUIView>();
            var timeMessage = Object.FindObjectOfType<GameMessageUIView>().transform.Find("UIContainer/TimeMessageUI/TimeMessageContainer");
            var timeline = TestKit.Record<OpenTimelineUICommand>();
            Assert.Equal("UttersonsMansion", Child<TMPro.TextMeshProUGUI>(date, "TextLevelName").text);
            // The date shows as "10 1, 1885", and the time message as "10 1885, UttersonsMansion".
            Assert.Equal("10 1, 1885", Child<TMPro.TextMeshProUGUI>(date, "TextQuestDate").text);
            Assert.Equal("10 1885, UttersonsMansion", timeMessage.Find("TextTimeMessage").GetComponent<TMPro.TextMeshProUGUI>().text);
            EngineLoop.RunFor(6f);
            // Six seconds after the level start, the time message has faded out.
            Assert.Equal(0f, timeMessage.GetComponent<CanvasGroup>().alpha);

            // Playing the first quest fills the quest log with its name.
            TestKit.PlayFirstQuest();
            Assert.True(questLog.transform.Find("UIContainer").gameObject.activeSelf);
            Assert.Equal("The Door", Child<TMPro.TextMeshProUGUI>(questLog, "TextQuestName").text);
            Child<Button>(date, "ButtonTimeline").onClick.Invoke();
            Assert.Single(timeline);
        }

        [Fact]
        public void AFreeCupOfTeaShowsTheHintBoardUntilTimeShifts()
        {
            BootLevel();
            TestKit.PlayFirstQuest();
            var teatime = Object.FindObjectOfType<TeatimeHUDView>();
            var hintBoard = Object.FindObjectOfType<HintUIView>().transform.Find("UIContainer/HintBoard").gameObject;
            var modal = Object.FindObjectOfType<BaseModalPopupUIView>();
            var hints = TestKit.Record<ShowHintUICommand>();
            var teaButton = teatime.transform.Find("UIContainer").GetComponent<Button>();
            // The teatime view lives on the same game object as the HUD view.
            Assert.Same(teatime.gameObject, Object.FindObjectOfType<GameHUDUIView>().gameObject);
            Assert.False(hintBoard.activeSelf);

            // With free cups left, the popup offers to drink tea. Confirming requests a hint and
            // marks teatime in use. It also raises the saved hint counter to 1, locks the tea
            // button and shows the hint board.
            teaButton.onClick.Invoke();
            Assert.True(modal.BaseModalPopupUI.IsActive);
            Assert.Equal("Local_Teatime_DrinkTea", Child<TMPro.TextMeshProUGUI>(modal, "PanelPopupUI/PanelButton/ButtonButton1/Text").text);
            Child<Button>(modal, "PanelPopupUI/PanelButton/ButtonButton1").onClick.Invoke();
            Assert.Single(hints);
            Assert.True(new GameDataEditor.GDEGame_SaveDataData(GameDataEditor.GDEItemKeys.Game_SaveData_SaveData).isUsingTeatime);
            Assert.Equal(1, ObscuredPrefs.GetInt("Key_CumulatedUsedHint"));
            Assert.False(teaButton.interactable);
            Assert.True(hintBoard.activeSelf);
            Assert.Equal("Go to the door.", hintBoard.transform.Find("ImageBackground/TextHint").GetComponent<TMPro.TextMeshProUGUI>().text);

            // A time shift ends the teatime: the button unlocks and the board hides.
            TestKit.Publish(new TimeShiftEvent());
            Assert.True(teaButton.interactable);
            Assert.False(hintBoard.activeSelf);
        }

        /// <summary>New game on a device whose save has no free cups of tea left.</summary>
        private static void StartWithoutFreeTea()
        {
            Program.Boot();
            // The zero is saved before the restart, so the new game starts with no free cups.
            new GameDataEditor.GDEGame_SaveDataData(GameDataEditor.GDEItemKeys.Game_SaveData_SaveData).remainingFreeTeatime = 0;
            GameDataEditor.GDEDataManager.Save();
            StartNewGame(restart: true);
        }

        [Fact]
        public void WithoutFreeCupsTeaIsOfferedForAnAdAndTheAdServiceHasNone()
        {
            StartWithoutFreeTea();
            var teatime = Object.FindObjectOfType<TeatimeHUDView>();
            var modal = Object.FindObjectOfType<BaseModalPopupUIView>();

            teatime.transform.Find("UIContainer").GetComponent<Button>().onClick.Invoke();
            Assert.True(modal.BaseModalPopupUI.IsActive);
            // With no free cups, the popup offers an ad instead.
            Assert.Equal("Local_WatchAds", Child<TMPro.TextMeshProUGUI>(modal, "PanelPopupUI/PanelButton/ButtonButton1/Text").text);

            bool rewarded = false, failed = false;
            // With no ad available, only the failure callback runs, and already by the time
            // Publish returns.
            TestKit.Publish(new ShowAdsPopupCommand { AdsType = AdsType.Hint, CallbackOnSuccess = () => rewarded = true, CallbackOnFail = () => failed = true });
            Assert.False(rewarded);
            Assert.True(failed);
        }

        [Fact]
        public void TheTeatimePackageBoughtInTheStoreMakesTeaLimitless()
        {
            StartWithoutFreeTea();
            var teatime = Object.FindObjectOfType<TeatimeHUDView>();
            var modal = Object.FindObjectOfType<BaseModalPopupUIView>();
            // The purchasing state is reset in finally, so the confirmed purchase doesn't carry
            // into later tests.
            try
            {
                IAPHelper.BuyProduct("dorvivex.jekyllandhyde.teatimepackage");
                // Buying alone records nothing; only the confirmed purchase is stored.
                Assert.False(EncryptedStorage.IsStoreProductPurchased("dorvivex.jekyllandhyde.teatimepackage"));
                UnityEngine.Purchasing.PurchasingStandIn.ConfirmPurchase("dorvivex.jekyllandhyde.teatimepackage");
                Assert.True(EncryptedStorage.IsStoreProductPurchased("dorvivex.jekyllandhyde.teatimepackage"));

                // After the package is bought, the popup offers tea again even with zero free
                // cups.
                teatime.transform.Find("UIContainer").GetComponent<Button>().onClick.Invoke();
                Assert.Equal("Local_Teatime_DrinkTea", Child<TMPro.TextMeshProUGUI>(modal, "PanelPopupUI/PanelButton/ButtonButton1/Text").text);
            }
            finally
            {
                UnityEngine.Purchasing.PurchasingStandIn.Reset();
            }
        }

        [Fact]
        public void AdsButtonShowsUnlessThePackageIsBoughtAndCountsItsAds()
        {
            BootLevel();
            var ads = Object.FindObjectOfType<AdsHUDView>();
            Assert.True(ads.GameHUDUI.IsActive);
            Assert.True(ads.transform.Find("UIContainer").gameObject.activeSelf);
            // The button becomes interactable after one engine step.
            EngineLoop.Step();
            Assert.True(ads.transform.Find("UIContainer").GetComponent<Button>().interactable);
            Assert.True(Child<Transform>(ads, "TextName").gameObject.activeSelf);

            // The badge shows the saved remaining ad count, here "2".
            ObscuredPrefs.SetInt("Key_RemainingShopAdsCount", 2);
            TestKit.Publish(new SetAdsCountBadgeCommand());
            Assert.Equal("2", Child<TMPro.TextMeshProUGUI>(ads, "ImageRemaining/Text").text);
            Assert.True(Child<Transform>(ads, "ImageRemaining").gameObject.activeSelf);
        }

        [Fact]
        public void CurrencyHUDCountsUpToTheNewBalanceAndItsGoldButtonOpensTheShop()
        {
            BootLevel();
            var currency = Object.FindObjectOfType<CurrencyUIView>();
            var shop = TestKit.Record<OpenIAPShopCommand>();
            var sounds = TestKit.Record<PlayUIEffectSoundCommand>();
            var gold = Child<TMPro.TextMeshProUGUI>(currency, "ButtonGoldCrownUI/TextCurrency");

            TestKit.Publish(new ShowCurrencyUICommand());
            Assert.True(currency.CurrencyUI.IsActive);
            Assert.Equal("0", gold.text);

            // Gaining gold plays one coin sound.
            EncryptedStorage.IncreaseCurrency(EncryptedStorage.CurrencyType.GOLD, 30);
            Assert.Equal("Coins_01", sounds.Single().SoundName);
            EngineLoop.Step();
            // The label counts up: it isn't yet 30 after one step and reaches 30 within half a
            // second.
            Assert.NotEqual("30", gold.text);
            EngineLoop.RunFor(0.5f);
            Assert.Equal("30", gold.text);

            // The gold button opens the shop, and the hide command deactivates the currency UI.
            Child<Button>(currency, "ButtonGoldCrownUI").onClick.Invoke();
            Assert.Single(shop);
            TestKit.Publish(new HideCurrencyUICommand());
            Assert.False(currency.CurrencyUI.IsActive);
        }
    }
}
