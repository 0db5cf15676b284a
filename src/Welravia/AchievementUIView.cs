/*
 * Runs the achievement screen. Awake looks up a fixed grid of 25 achievement buttons, a detail
 * popup and up to five journal item buttons by their hierarchy paths. RefreshUI then fills titles,
 * NEW markers and colors from AchievementUI.AchievementItemCollection, using each item's
 * GDEData.order as the slot index. ShowPopup, reached directly or through
 * OpenAchievementUICommand, fills the popup with SetPopupContent, marks the item verified,
 * rebuilds controller navigation and pushes a UI depth that OnPopupCloseClicked pops again.
 * Verified flags are saved only when the view goes inactive, and controller input reaches
 * OnControllDialog only between OnActive and OnInactive.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.Kernel;
using System;
using GameDataEditor;
using UnityEngine.UI;
using TMPro;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using UniRx;

namespace Welravia
{
	public class AchievementUIView : AchievementUIViewBase
	{
        private const string _ACHIEVEMENT_DOOZY_CATEGORY = "Achievement";

        /// <summary>
        /// Size of the button, title, underline and notice arrays, so every GDEData.order used as
        /// an index must fall in 0..24. Awake also expects children named Buttons/Button1 through
        /// Buttons/Button25.
        /// </summary>
        private const int _MAX_ACHIEVEMENT_COUNT = 25;
        private StringBuilder _sb;
        private Button _showAllAchievementButton; // 모든 업적 보기 버튼
        private Button _hideUnlockedAchievement; // 해금된 업적 숨기기
        private Button _closeAchievementButton; // 업적 창 나가기 버튼

        private TextMeshProUGUI _header; // 업적 창 헤더

        private Button[] _achievementButtons;
        private GameObject[] _achievementUnderLines;
        private TextMeshProUGUI[] _achievementTitles;
        private GameObject[] _notices; // 업적의 NEW 표시
        private GameObject _illustNotice;

        private GameObject _popup; // 팝업
        private Button _closePopupButton; // 팝업 닫기 버튼

        private TextMeshProUGUI _popupAchievementTitle; // Popup 업적 제목
        private Transform _londonJournalButtonGroup;
        private Button[] _londonJournalItemButtons; // Button for Item
        private IDisposable _firstButtonOpenLondonJournalStream;
        private IDisposable _secondButtonOpenLondonJournalStream;
        private IDisposable _thirdButtonOpenLondonJournalStream;
        private IDisposable _fourthButtonOpenLondonJournalStream;
        private IDisposable _fifthButtonOpenLondonJournalStream;

        private TextMeshProUGUI[] _londonJournalItemTitles;// Titles for Item

        private TextMeshProUGUI _normalAchievementDescription;

        /// <summary>
        /// Set when SetPopupContent marks an item verified. OnInactive saves once and clears it, so
        /// several verifications in one visit cost a single GDEDataManager.Save.
        /// </summary>
        private bool _shouldSaveVerifiedData = false;
        /// <summary>
        /// Set by RefreshUI whenever an unlocked item is still unverified.
        /// OnGameStatusNormalChanged consumes it, publishing ShowAchievementUINewNoticeCommand once
        /// and then clearing it.
        /// </summary>
        private bool _shouldShowHUDNotice = false;
        /// <summary>
        /// Order of the achievement whose popup was last shown. OnPopupCloseClicked returns focus
        /// to that slot's button, and the value is slot 0 until a popup has opened.
        /// </summary>
        private int _focusButtonIndex = 0;

		/// <summary>
		/// Resolves every UI reference by a fixed child path. If a child is missing, Find returns
		/// null and the chained GetComponent call throws a NullReferenceException.
		/// </summary>
		protected override void Awake()
        {
			base.Awake();

            _sb = new StringBuilder();

            var popup = uiContainer.transform.Find("PnlPopup");
            var pnlBoard = popup.Find("PnlBoard");
            var contents = pnlBoard.Find("Contents");

            this._showAllAchievementButton = uiContainer.transform.Find("ButtonShowAll").GetComponent<Button>();
            this._hideUnlockedAchievement = uiContainer.transform.Find("ButtonHideCompletion").GetComponent<Button>();
            this._closeAchievementButton = uiContainer.transform.Find("ButtonCloseAchievement").GetComponent<Button>();

            this._header = uiContainer.transform.Find("ImageHeader/TextHeader").GetComponent<TextMeshProUGUI>();

            this._achievementButtons = new Button[_MAX_ACHIEVEMENT_COUNT];
            this._achievementUnderLines = new GameObject[_MAX_ACHIEVEMENT_COUNT];
            this._achievementTitles = new TextMeshProUGUI[_MAX_ACHIEVEMENT_COUNT];
            this._notices = new GameObject[_MAX_ACHIEVEMENT_COUNT];

            // Slot i is bound to the child named Button(i+1). For example, i = 0 finds
            // "Buttons/Button1" and i = 24 finds "Buttons/Button25".
            for (int i = 0; i < _MAX_ACHIEVEMENT_COUNT; i++)
            {
                this._sb.Clear().Append("Buttons/Button").Append(i + 1);

                this._achievementButtons[i] = uiContainer.transform.Find(this._sb.ToString()).GetComponent<Button>();
                this._achievementTitles[i] = this._achievementButtons[i].transform.Find("Title").GetComponent<TextMeshProUGUI>();
                this._notices[i] = this._achievementButtons[i].transform.Find("ImageNotice").gameObject;
                this._achievementUnderLines[i] = this._achievementButtons[i].transform.Find("UnderLine").gameObject;
            }

            this._illustNotice = this._hideUnlockedAchievement.transform.Find("ImageNotice").gameObject;

            this._popup = popup.gameObject;
            this._closePopupButton = pnlBoard.Find("ButtonClosePopup").GetComponent<Button>();
            this._popupAchievementTitle = contents.Find("TextAchievementTitle").GetComponent<TextMeshProUGUI>();

            // Five journal slots are allocated. The loop below fills one slot per child of
            // LondonJournalButtonGroup, and SetPopupContent later touches all five slots by index.
            this._londonJournalItemButtons = new Button[5];
            this._londonJournalItemTitles = new TextMeshProUGUI[5];
            this._londonJournalButtonGroup = contents.Find("LondonJournalButtonGroup");

            for (int i = 0; i < _londonJournalButtonGroup.childCount; i++)
            {
                this._londonJournalItemButtons[i] = this._londonJournalButtonGroup.GetChild(i).GetComponent<Button>();
                this._londonJournalItemTitles[i] = this._londonJournalItemButtons[i].transform.Find("TextTitle").GetComponent<TextMeshProUGUI>();
            }

            this._normalAchievementDescription = contents.Find("TextDescription").GetComponent<TextMeshProUGUI>();

            _shouldSaveVerifiedData = false;
        }

        /// <summary>
        /// Lights the illustration notice if every achievement is unlocked, pulses the visible
        /// notices, and registers for controller input. It then requests ChangeFocus so the focus
        /// lands on the first achievement button.
        /// </summary>
        protected override void OnActive()
        {
            base.OnActive();

            SetIllustNotice();
            CheckAndShowNotice();
            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }

        /// <summary>
        /// Flushes pending verified flags, hides all underlines, and unregisters from the
        /// controller. The registration is only removed when the controller instance still exists.
        /// </summary>
        protected override void OnInactive()
        {
            base.OnInactive();

            if (_shouldSaveVerifiedData)
            {
                GDEDataManager.Save();
                _shouldSaveVerifiedData = false;
            }

            for (int i = 0; i < _achievementUnderLines.Length; i++)
            {
                if (_achievementUnderLines[i] != null)
                    _achievementUnderLines[i].SetActive(false);
            }

            if (XBoxController.instance != null)
            {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }
        }

        /// <summary>
        /// Returns true only when Cancel is consumed to close an open popup. ChangeFocus moves
        /// focus to the first journal button while the popup is showing, or otherwise to the first
        /// achievement button, and returns false either way.
        /// </summary>
        private bool OnControllDialog(XBoxControll controllNumber)
        {
            if (controllNumber == XBoxControll.ChangeFocus)
            {
                if (this._popup.activeSelf)
                {
                    GUIRefocus.SetGUIFocus(this._londonJournalItemButtons[0].gameObject);
                    return false;
                }
                else
                {
                    GUIRefocus.SetGUIFocus(this._achievementButtons[0].gameObject);
                    return false;
                }
            }
            else if (controllNumber == XBoxControll.Cancel)
            {
                if (this._popup.activeSelf)
                {
                    OnPopupCloseClicked();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Wires the show-all, hide-unlocked, close-screen and close-popup buttons. No handler is
        /// wired here for the 25 achievement buttons.
        /// </summary>
        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(this._showAllAchievementButton, OnShowAllAchievementClicked);
            this.BindButtonToHandler(this._hideUnlockedAchievement, OnHideUnlockedAchivementClicked);
            this.BindButtonToHandler(this._closeAchievementButton, ExecuteClose);
            this.BindButtonToHandler(this._closePopupButton, OnPopupCloseClicked);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Shows the screen first, then opens the popup whose GDEData.name matches the
            // command's category. An empty or unknown category leaves only the screen open.
            this.OnEvent<OpenAchievementUICommand>().Subscribe(command =>
            {
                ExecuteShow();
                OpenPopupWithCategory(command.AchievementCategory);
            }).DisposeWith(this);

            this.OnEvent<UnlockWelraviaAchievementCommand>()
                .Subscribe(ExecuteUnlockWelraviaAchievement)
                .DisposeWith(this);

            this.OnEvent<LockWelraviaAchievementCommand>()
                .Subscribe(ExecuteLockWelraviaAchievement)
                .DisposeWith(this);

            this.OnEvent<RestoreAchievementItemCommand>()
                .Subscribe(_ =>
                {
                    AchievementUI.ExecuteRestoreAchievementItem();
                })
                .DisposeWith(this);

            this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
            {
                Localize();
            }).DisposeWith(this);

            // Leaving for the main menu makes every achievement button visible again, undoing any
            // hide-unlocked filter.
            this.OnEvent<GameStatusChangeCommand>().Subscribe(GameStatusChangeCommandHandler);
        }

		/// <summary>
		/// Localize already calls RefreshUI. The flag is cleared after that call and recomputed by
		/// the final RefreshUI, so it reflects only the data present at initialization.
		/// </summary>
		protected override void Initialize()
        {
            base.Initialize();
            AchievementUI.PopupType = PopupType.NewScreen;
            Localize();
            _shouldShowHUDNotice = false;
            RefreshUI();
        }

        /// <summary>
        /// Updates the header text, then refreshes so the achievement titles pick up the new
        /// language.
        /// </summary>
        private void Localize()
        {
            _header.text = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Achievement);
            RefreshUI();
        }

        /// <summary>
        /// Requests arriving before uFrame binding has finished are dropped. A true value triggers
        /// a refresh and then resets the property to false, so the next true counts as a new
        /// request.
        /// </summary>
        public override void ShouldRefreshUIChanged(bool shouldRefresh)
        {
            base.ShouldRefreshUIChanged(shouldRefresh);

            Debug.Log("shouldRefreshUI?" + shouldRefresh);
            if (!AchievementUI.IsUFrameBindingFinished)
            {
                return;
            }

            if (!shouldRefresh)
                return;

            RefreshUI();
            if (shouldRefresh)
                AchievementUI.ShouldRefreshUI = false;
        }

        /// <summary>
        /// Plays a DOTween scale punch (0.6 on x and y, 0.5 seconds, vibrato 6, elasticity 1) on
        /// each NEW marker of an unlocked, unverified item. The illustration notice gets the same
        /// punch, but only markers active in the hierarchy are animated.
        /// </summary>
        private void CheckAndShowNotice()
        {
            for (int i = 0; i < AchievementUI.AchievementItemCollection.Count; i++)
            {
                if (!AchievementUI.AchievementItemCollection[i].GDEData.isUnlocked)
                    continue;

                if (!AchievementUI.AchievementItemCollection[i].GDEData.isVerified && _notices[AchievementUI.AchievementItemCollection[i].GDEData.order].activeInHierarchy)
                {
                    _notices[AchievementUI.AchievementItemCollection[i].GDEData.order].transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0f), 0.5f, 6, 1);
                }
            }

            if (_illustNotice.activeInHierarchy)
            {
                _illustNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0f), 0.5f, 6, 1);
            }
        }

        /// <summary>
        /// This only ever switches the notice on. It is switched off in
        /// OnHideUnlockedAchivementClicked.
        /// </summary>
        private void SetIllustNotice()
        {
            if (DialogueLua.GetVariable("AllAchievementUnlocked").AsBool)
                _illustNotice.SetActive(true);
        }

        /// <summary>
        /// For each item, slot = GDEData.order. The title is localized, and the NEW marker is on
        /// exactly when the item is unlocked but not verified. The title is white when unlocked and
        /// otherwise gray at 110/255 (about 0.43) per channel. The HUD flag is only ever set here,
        /// never cleared.
        /// </summary>
        private void RefreshUI()
        {
            Debug.Log("RefreshUI");
            //Fill
            for (int i = 0; i < AchievementUI.AchievementItemCollection.Count; i++)
            {
                this._achievementTitles[AchievementUI.AchievementItemCollection[i].GDEData.order].text = ResourceManager.GetLocalizedText(AchievementUI.AchievementItemCollection[i].GDEData.localizedTitleKey);

                if (!AchievementUI.AchievementItemCollection[i].GDEData.isVerified && AchievementUI.AchievementItemCollection[i].GDEData.isUnlocked)
                {

                    Debug.LogFormat("{0} should show noti", AchievementUI.AchievementItemCollection[i].GDEData.name);
                    this._notices[AchievementUI.AchievementItemCollection[i].GDEData.order].SetActive(true);
                    _shouldShowHUDNotice = true;
                }
                else
                {
                    this._notices[AchievementUI.AchievementItemCollection[i].GDEData.order].SetActive(false);
                }
                this._achievementTitles[AchievementUI.AchievementItemCollection[i].GDEData.order].color = AchievementUI.AchievementItemCollection[i].GDEData.isUnlocked ? Color.white : new Color(110f / 255f, 110f / 255f, 110f / 255f, 255f / 255f);
            }
        }

        /// <summary>
        /// Content is set before activation and navigation so that the journal buttons' active and
        /// interactable states are final when the chain is built. Because the popup is already
        /// active, the ChangeFocus request is routed by OnControllDialog to journal button 0. The
        /// pushed depth entry closes the popup by invoking the close button.
        /// </summary>
        public void ShowPopup(int order)
        {
            SetPopupContent(order);
            this._popup.SetActive(true);
            UpdateJournalItemNavigation();
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);

            _focusButtonIndex = order;

            // 팝업에 대한 뎁스 추가하기
            this.Publish(new UIDepthChangedEvent(UIDepthChangeType.Push, () => this._closePopupButton.onClick.Invoke()));
        }

        /// <summary>
        /// Builds a vertical chain from the close button through the active, interactable journal
        /// buttons. For example, if only buttons 0 and 2 are usable: close goes down to 0, 0 goes
        /// up to close and down to 2, 2 goes up to 0, and 2 has no down target. Skipped buttons
        /// keep their old navigation.
        /// </summary>
        private void UpdateJournalItemNavigation()
        {
            Selectable prevButton = this._closePopupButton;

            for (int i = 0 ; i < this._londonJournalItemButtons.Length; ++i)
            {
                Button button = this._londonJournalItemButtons[i];

                if (!button.gameObject.activeSelf || !button.interactable)
                  continue;

                // Uses Unity's object truth test, which is false only for a null or destroyed
                // Selectable. The first pass therefore links the close button.
                if (prevButton)
                {
                    UnityEngine.UI.Navigation prevNavigation = prevButton.navigation;
                    prevNavigation.selectOnDown = button;
                    prevButton.navigation = prevNavigation; 
                }

                UnityEngine.UI.Navigation nextNavigation = button.navigation;
                nextNavigation.selectOnUp = prevButton;
                nextNavigation.selectOnDown = null; 
                button.navigation = nextNavigation;

                prevButton = button;
            }
        }

        /// <summary>
        /// The category is compared against each item's GDEData.name with exact ordinal equality.
        /// The first match opens the popup at that item's order, and anything else does nothing.
        /// </summary>
        private void OpenPopupWithCategory(string category)
        {
            if (string.IsNullOrEmpty(category))
            {
                return;
            }

            int achievementIndex = -1;
            var achievementItem = AchievementUI.AchievementItemCollection.FirstOrDefault(item => string.Equals(category, item.GDEData.name));
            if(achievementItem != null)
            {
                achievementIndex = achievementItem.GDEData.order;
            }

            Debug.Log("Open with category popup : " + category);
            if(achievementIndex != -1)
                ShowPopup(achievementIndex);
        }

        /// <summary>
        /// Hides all five journal buttons first, so a Normal item shows none and a LondonJournal
        /// item shows only as many as it has contents. Opening the popup also marks the item
        /// verified and clears its NEW marker.
        /// </summary>
        private void SetPopupContent(int order)
        {
            for (int i = 0; i < 5; i++)
            {
                this._londonJournalItemButtons[i].gameObject.SetActive(false);
            }

            var achievementItem = AchievementUI.AchievementItemCollection.FirstOrDefault(item => item.GDEData.order == order);

            if (achievementItem == null)
            {
                Debug.LogError("No achievement item ! Plz check button OnClick event");
                return;
            }

            if (!achievementItem.GDEData.isVerified)
            {
                _shouldSaveVerifiedData = true;
                achievementItem.GDEData.isVerified = true;
                this._notices[order].SetActive(false);
            }

            var contents = achievementItem.GDEData.popupContents;

            // Only the type strings "Normal" and "LondonJournal" change the description. For any
            // other type, only the title below is updated.
            if (achievementItem.GDEData.achievementType.Equals("Normal"))
            {
                if (string.Equals(achievementItem.GDEData.name, "HiddenStories") && !achievementItem.GDEData.isUnlocked)
                {
                    var NOT_YET = "";
                    _sb.Clear();
                    var text = ResourceManager.GetLocalizedText(contents[0]).Split('\n');

                    if (DialogueLua.GetQuestField("Quest_28", "IsCompletedAtLeastOnce").AsBool)
                    {
                        _sb.Append(NOT_YET).Append("<color=#FFFFFFFF> ").Append(text[0]).Append(" </color> \n");
                    }
                    else
                    {
                        _sb.Append(text[0]).Append("\n");
                    }
                    if (DialogueLua.GetQuestField("Quest_29", "IsCompletedAtLeastOnce").AsBool)
                    {
                        _sb.Append(NOT_YET).Append("<color=#FFFFFFFF> ").Append(text[1]).Append(" </color>" );
                    }
                    else
                    {
                        _sb.Append(text[1]);
                    }

                    NOT_YET = _sb.ToString();


                    this._normalAchievementDescription.text = NOT_YET;
                    this._normalAchievementDescription.color = new Color(100f / 255, 100f / 255f, 100f / 255f);
                }
                else
                {
                    // Other Normal achievements show their first content key, in gray while locked
                    // and white once unlocked.
                    this._normalAchievementDescription.text = ResourceManager.GetLocalizedText(contents[0]);
                    this._normalAchievementDescription.color = !achievementItem.GDEData.isUnlocked ? new Color(100f / 255, 100f / 255f, 100f / 255f) : Color.white;
                }

            }
            else if (achievementItem.GDEData.achievementType.Equals("LondonJournal"))
            {
                // Each content entry is an item key suffix used to build both the localized name
                // key and the user data key. Button i shows that item's name and reflects its
                // unlocked flag. The loop indexes the five-slot arrays by i.
                for (int i = 0; i < contents.Count; i++)
                {
                    this._londonJournalItemButtons[i].gameObject.SetActive(true);
                    this._londonJournalItemTitles[i].text = ResourceManager.GetLocalizedText($"Local_LondonJournalItem_Name_{contents[i]}");
                    var journalItem = new GDEUser_LondonJournalItemData($"LondonJournalItem_{contents[i]}");
                    Debug.LogFormat("LondonJournalItem : {0}, IsUnlocked : {1}", journalItem.name, journalItem.isUnlocked);
                    SetLondonJournalButtonView(journalItem.isUnlocked, i);

                    // Each slot's previous click subscription is disposed before a new one is
                    // made, so reopening the popup never stacks handlers. A click closes the popup
                    // and the screen, then publishes OpenLondonJournalUICommand with the content
                    // entry captured from this call.
                    if (i == 0)
                    {
                        _firstButtonOpenLondonJournalStream?.Dispose();

                        _firstButtonOpenLondonJournalStream = _londonJournalItemButtons[0].OnClickAsObservable().Subscribe(_ =>
                        {
                            // Itemname 넣어서 런던일지 열기
                            OnPopupCloseClicked();
                            ExecuteClose();
                            this.Publish(new OpenLondonJournalUICommand
                            {
                                ItemName = contents[0]
                            });
                        });
                    }

                    if (i == 1)
                    {
                        this._secondButtonOpenLondonJournalStream?.Dispose();

                        this._secondButtonOpenLondonJournalStream = this._londonJournalItemButtons[1].OnClickAsObservable().Subscribe(_ =>
                        {
                            OnPopupCloseClicked();
                            ExecuteClose();
                            this.Publish(new OpenLondonJournalUICommand
                            {
                                ItemName = contents[1]
                            });
                        });
                    }

                    if (i == 2)
                    {
                        this._thirdButtonOpenLondonJournalStream?.Dispose();

                        this._thirdButtonOpenLondonJournalStream = this._londonJournalItemButtons[2].OnClickAsObservable().Subscribe(_ =>
                        {
                            OnPopupCloseClicked();
                            ExecuteClose();
                            this.Publish(new OpenLondonJournalUICommand
                            {
                                ItemName = contents[2]
                            });
                        });
                    }

                    if (i == 3)
                    {
                        this._fourthButtonOpenLondonJournalStream?.Dispose();

                        this._fourthButtonOpenLondonJournalStream = this._londonJournalItemButtons[3].OnClickAsObservable().Subscribe(_ =>
                        {
                            OnPopupCloseClicked();
                            ExecuteClose();
                            this.Publish(new OpenLondonJournalUICommand
                            {
                                ItemName = contents[3]
                            });
                        });
                    }
                    if (i == 4)
                    {
                        this._fifthButtonOpenLondonJournalStream?.Dispose();

                        this._fifthButtonOpenLondonJournalStream = this._londonJournalItemButtons[4].OnClickAsObservable().Subscribe(_ =>
                        {
                            OnPopupCloseClicked();
                            ExecuteClose();
                            this.Publish(new OpenLondonJournalUICommand
                            {
                                ItemName = contents[4]
                            });
                        });
                    }
                }

                // Journal popups show a shared notice text. Only the alpha is forced to opaque, so
                // the RGB is whatever an earlier call left.
                this._normalAchievementDescription.text = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Achievement_Acquirement_NoticeText);
                this._normalAchievementDescription.alpha = 1f;
            }

            // The title is filled for every type, including types that are neither Normal nor
            // LondonJournal.
            this._popupAchievementTitle.text = ResourceManager.GetLocalizedText(achievementItem.GDEData.localizedTitleKey);
        }

        /// <summary>
        /// A locked item's title is drawn at half alpha, keeping its RGB, and its button becomes
        /// non-interactable. That also removes it from the chain built by
        /// UpdateJournalItemNavigation.
        /// </summary>
        private void SetLondonJournalButtonView(bool isUnlocked, int buttonNumber)
        {
            Color textColor = _londonJournalItemTitles[buttonNumber].color;
            textColor.a = isUnlocked ? 1.0f : 0.5f;
            _londonJournalItemTitles[buttonNumber].color = textColor;
            _londonJournalItemButtons[buttonNumber].interactable = isUnlocked;
        }

        /// <summary>
        /// Reactivates all 25 slots, including any hidden by OnHideUnlockedAchivementClicked.
        /// </summary>
        private void OnShowAllAchievementClicked()
        {
            for (int i = 0; i < _MAX_ACHIEVEMENT_COUNT; i++)
            {
                this._achievementButtons[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Hides the buttons of unlocked achievements by their order slot and always hides the
        /// illustration notice. OnShowAllAchievementClicked reverses this.
        /// </summary>
        private void OnHideUnlockedAchivementClicked()
        {
            for (int i = 0; i < AchievementUI.AchievementItemCollection.Count; i++)
            {
                if (AchievementUI.AchievementItemCollection[i].GDEData.isUnlocked)
                    this._achievementButtons[AchievementUI.AchievementItemCollection[i].GDEData.order].gameObject.SetActive(false);
            }

            _illustNotice.SetActive(false);
        }

        /// <summary>
        /// Focus is restored before the popup is hidden. The Pop balances the Push in ShowPopup.
        /// This runs from the close button, from controller Cancel, from the depth callback, and
        /// before each journal item opens.
        /// </summary>
        private void OnPopupCloseClicked()
        {
            GUIRefocus.SetGUIFocus(_achievementButtons[_focusButtonIndex].gameObject);
            this._popup.SetActive(false);
            this.Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop, null));
        }

        /// <summary>
        /// Reloads the achievement items from saved data and then redraws the grid.
        /// </summary>
        protected override void OnLoadGDEData(LoadGDEDataCommand command)
        {
            base.OnLoadGDEData(command);

            ExecuteLoadAchievementItems();
            RefreshUI();
        }

        /// <summary>
        /// Resets the achievement items through the view model and redraws the grid, so no stale
        /// markers remain.
        /// </summary>
        protected override void OnResetGDEDataResetEvent(ResetGDEDataEvent data)
        {
            AchievementUI.ExecuteResetAchievementItems();
            RefreshUI();
        }

        /// <summary>
        /// Publishes the HUD notice at most once per pending flag. RefreshUI must set the flag
        /// again before another notice is sent.
        /// </summary>
        protected override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            if (_shouldShowHUDNotice == true)
            {
                _shouldShowHUDNotice = false;
                this.Publish(new ShowAchievementUINewNoticeCommand());
            }
        }

        private void GameStatusChangeCommandHandler(GameStatusChangeCommand data)
        {
            if(data.NextStatus == GameStatus.GameToMainMenu)
            {
                OnShowAllAchievementClicked();
            }
        }
    }
}
