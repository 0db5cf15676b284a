/*
 * Runs the London journal screen: up to four chapter tabs, pages of four item slots, and a
 * description panel for the chosen item. Where the screen opens is kept in start fields (chapter,
 * page, slot) that event handlers rewrite. OnActive copies those into current fields and turns the
 * matching tab on, which runs OnChapterToggled; that sizes the chapter's pages and calls
 * ChangePage, which fills the slots and calls ShowSelectedItem. Opening by item name saves the
 * start fields into prev fields so OnInactive can restore them, and an unlock switches the open
 * type to NewItem and defers a save until close. Gamepad input comes through
 * OnControllDialog_SecondStep, which pages, scrolls and moves focus along navigation chains
 * rebuilt after each page and selection.
 */
namespace Welravia
{
    using System.Linq;
    using System.Text;
    using GameDataEditor;
    using PixelCrushers.DialogueSystem;
    using TMPro;
    using UniRx;
    using uFrame.MVVM.Bindings;
    using UnityEngine;
    using UnityEngine.UI;

    public class LondonJournalUIView : LondonJournalUIViewBase
    {
        /// <summary>
        /// Number of chapter tabs and the size of _chapterToggles, so the highest usable tab index
        /// is 3; wherever a start chapter comes from game state, a value of 4 is clamped to 3.
        /// </summary>
        private const int _MAX_CHAPTER = 4;
        /// <summary>
        /// Slots per page. SelectedItemChanged and SetMaxPage divide by a literal 4 instead of this
        /// constant, so changing it means changing those as well.
        /// </summary>
        private const int _MAX_ITEM_PER_PAGE = 4;
        /// <summary>
        /// Hex RGBA strings that MMTools.HexToColorRGBA turns into slot title colors in
        /// SetUnlockedItemListButton.
        /// </summary>
        private const string DISABLED_BUTTON_TEXT_COLOR = "9F846BFF"; // 해금되지 않음
        private const string ENABLED_BUTTON_TEXT_COLOR = "DEBFA3FF"; // 해금됨

        /// <summary>
        /// Shared scratch builder for child paths in Awake, the page label and hint text; each use
        /// clears it first.
        /// </summary>
        private StringBuilder _sb;
        private TextMeshProUGUI _textHeader;
        /// <summary>
        /// Together with _oldFocusedGO, lets the ChangeFocus input jump back to the item button
        /// whose hint popup was opened last; OnActive arms the flag and OnInactive clears both.
        /// </summary>
        private bool _isNeedBackFocus;
        private GameObject _oldFocusedGO;

        private ToggleGroup _chapterToggleGroup;
        /// <summary>
        /// Indexed by chapter number; Awake fills at most four entries from UpperCategory's
        /// children, so entries stay null if there are fewer children.
        /// </summary>
        private Toggle[] _chapterToggles;

        // journalItem list = 4개
        private Button[] _itemListButtons;
        /// <summary>
        /// These arrays run parallel to _itemListButtons and are indexed by slot 0 to 3.
        /// </summary>
        private Image[] _itemListButtonImages;
        private Image[] _selectedImages;
        private Button[] _hintButtons;
        private TextMeshProUGUI[] _textItemListTitles;

        private Button _leftPageButton;
        private Button _rightPageButton;
        private TextMeshProUGUI _textPageIndex;

        // 오른쪽 description
        private ScrollRect _textScrollRect;
        private TextMeshProUGUI _textDescription;
        private Button _achievementButton;
        /// <summary>
        /// Achievement category of the last item whose unlocked description was shown; passed to
        /// the achievement screen.
        /// </summary>
        private string _selectedLondonItemsAchievementCategory;

        // reference
        private JournalUIView _journalUIView;

        /// <summary>
        /// Page count of the chapter on screen. It starts at four and is replaced by SetMaxPage
        /// whenever a chapter tab turns on, before any ChangePage call.
        /// </summary>
        private int _maxPage;

        // simulate temp data
        private int _prevStartChapter;
        /// <summary>
        /// Together with _prevStartOpenType, a saved start position that OnInactive restores after
        /// a by-name open, so the next normal open returns to the earlier spot.
        /// </summary>
        private int _prevStartPage;
        private int _prevStartItemIndexInPage;
        /// <summary>
        /// Where the next open lands: chapter index, 1-based page, and slot 0 to 3.
        /// </summary>
        private int _startChapter;
        private int _startPage;
        private int _startItemIndexInPage;
        // runtime data
        private int _curChapter;
        /// <summary>
        /// Position while the view is shown; _curPage is 1-based.
        /// </summary>
        private int _curPage;
        private int _curItemIndexInPage;

        /// <summary>
        /// False until the first tab toggle after an open, so that toggle keeps the start page and
        /// slot instead of jumping to page 1.
        /// </summary>
        private bool _didOpenFirst;
        /// <summary>
        /// Set in OnActive and cleared only in OnInactive, so every tab toggle while open moves pad
        /// focus to the item list.
        /// </summary>
        private bool _isJustOpened;

        // 에디터를 통하여 보여지는 방식
        // Default : 챕터 -> 페이지 순서로 열기
        // NewItem : 새로운 Item이 추가되어 열기
        private enum LondonJournalOpenType
        {
            Default,
            NewItem,
            // 선택한 LondonItemInfo
            Name,
        }

        /// <summary>
        /// Holds the open type that OpenWithItemName replaces, so OnInactive can put it back.
        /// </summary>
        private LondonJournalOpenType _prevStartOpenType;
        private LondonJournalOpenType _startOpenType;

        // Data save 변경 필요시
        private bool _shouldSave;

        // design 요청으로 과거 정보로 돌아가는 기능 추가
        private bool _isOpenByName;
        /// <summary>
        /// Set by OpenWithItemName and cleared by SetFocusOpenByName.
        /// </summary>
        public bool isOpenByName { get { return _isOpenByName; } }

        public bool isNeedBackFocus { get { return _isNeedBackFocus; } set { _isNeedBackFocus = value; } }
        public GameObject oldFocusedGO { get { return _oldFocusedGO; } set { _oldFocusedGO = value; } }

        protected override void Awake()
        {
            base.Awake();

            _sb = new StringBuilder();
            // Every widget is found by a fixed path under uiContainer, so renaming or moving a
            // child makes its GetComponent call fail with a null reference here.
            _textHeader = uiContainer.transform.Find("TextHeader").GetComponent<TextMeshProUGUI>();
            _chapterToggleGroup = uiContainer.transform.Find("UpperCategory").GetComponent<ToggleGroup>();
            _chapterToggles = new Toggle[_MAX_CHAPTER];
            // Reads no more than four children; any extra child under UpperCategory gets no
            // toggle.
            for (int i = 0; i < _chapterToggleGroup.transform.childCount; ++i)
            {
                if (i >= _MAX_CHAPTER)
                {
                    break;
                }

                _chapterToggles[i] = _chapterToggleGroup.transform.GetChild(i).GetComponent<Toggle>();
            }

            _itemListButtons = new Button[_MAX_ITEM_PER_PAGE];
            _itemListButtonImages = new Image[_MAX_ITEM_PER_PAGE];
            _selectedImages = new Image[_MAX_ITEM_PER_PAGE];
            _hintButtons = new Button[_MAX_ITEM_PER_PAGE];
            _textItemListTitles = new TextMeshProUGUI[_MAX_ITEM_PER_PAGE];
            for (int i = 0; i < _MAX_ITEM_PER_PAGE; ++i)
            {
                // Builds the paths ItemList/Button1 to ItemList/Button4 for i = 0 to 3; each
                // button must have ImageSelected, ButtonHint and TextTitle children.
                _sb.Clear().Append("ItemList/Button").Append(i + 1);
                _itemListButtons[i] = uiContainer.transform.Find(_sb.ToString()).GetComponent<Button>();
                _itemListButtonImages[i] = _itemListButtons[i].transform.GetComponent<Image>();
                _selectedImages[i] = _itemListButtons[i].transform.Find("ImageSelected").GetComponent<Image>();
                _hintButtons[i] = _itemListButtons[i].transform.Find("ButtonHint").GetComponent<Button>();
                _textItemListTitles[i] = _itemListButtons[i].transform.Find("TextTitle").GetComponent<TextMeshProUGUI>();
            }

            _textPageIndex = uiContainer.transform.Find("ItemList/PageButtons/TextPageIndex").GetComponent<TextMeshProUGUI>();
            _leftPageButton = uiContainer.transform.Find("ItemList/PageButtons/ButtonLeft").GetComponent<Button>();
            _rightPageButton = uiContainer.transform.Find("ItemList/PageButtons/ButtonRight").GetComponent<Button>();

            _textScrollRect = uiContainer.transform.Find("PnlDescription/ImageFrame/Mask").GetComponent<ScrollRect>();
            _textDescription = uiContainer.transform.Find("PnlDescription/ImageFrame/Mask/TextDescription").GetComponent<TextMeshProUGUI>();
            _achievementButton = uiContainer.transform.Find("PnlDescription/ButtonAchievement").GetComponent<Button>();

            // JournalUIView on the same GameObject, used to close the whole journal before the
            // achievement screen opens.
            _journalUIView = transform.GetComponent<JournalUIView>();

            _selectedLondonItemsAchievementCategory = string.Empty;

            _maxPage = _MAX_CHAPTER;

            // Default start: first chapter, page 1, top slot.
            _startChapter = 0;
            _startPage = 1;
            _startItemIndexInPage = 0;
            _shouldSave = false;
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Each subscription is tied to this view's lifetime through DisposeWith. A language
            // change re-reads the header and reloads the hint info.
            uFrame.Kernel.DisposableContainerExtensions.DisposeWith(this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
            {
                Localize();
                ExecuteLoadLondonJournalItemHintInfo();
            }), this);

            uFrame.Kernel.DisposableContainerExtensions.DisposeWith(this.OnEvent<UnlockLondonJournalItemCommand>().Subscribe(OnUnlockLondonJournalItemHandler), this);

            // Only rewrites the start fields through OpenWithItemName; what the slots show changes
            // the next time the view becomes active.
            uFrame.Kernel.DisposableContainerExtensions.DisposeWith(this.OnEvent<OpenLondonJournalUICommand>().Subscribe(a =>
            {
                OpenWithItemName(a.ItemName);
            }), this);

            uFrame.Kernel.DisposableContainerExtensions.DisposeWith(this.OnEvent<RestoreLondonJournalItemCommand>().Subscribe(_ =>
            {
                LondonJournal.ExecuteRestoreLondonJournalItem();
            }), this);

            uFrame.Kernel.DisposableContainerExtensions.DisposeWith(this.OnEvent<ChapterDirectionEndEvent>().Subscribe(OnChapterDirectionEndEvent), this);
            uFrame.Kernel.DisposableContainerExtensions.DisposeWith(this.OnEvent<TimeShiftEvent>().Subscribe(OnTimeShiftEvent), this);
        }

        private void OnChapterDirectionEndEvent(ChapterDirectionEndEvent data)
        {
            // Resets the start point to the event's chapter. Only chapters 0 to 3 have a tab to
            // reveal; chapter 4 starts on tab 3. For example, Chapter 2 shows tab 2 and starts
            // there.
            ResetViewData();
            if (data.Chapter != _MAX_CHAPTER)
            {
                _chapterToggles[data.Chapter].gameObject.SetActive(true);
            }

            _startChapter = data.Chapter;
            // 4챕터 -> 3페이지
            if (_startChapter == _MAX_CHAPTER)
            {
                _startChapter = _MAX_CHAPTER - 1;
            }
        }

        protected override void OnActive()
        {
            base.OnActive();

            // The current fields must be set before isOn below, because turning the tab on runs
            // OnChapterToggled, which reads _curPage and _curItemIndexInPage.
            _curChapter = _startChapter;
            _curPage = _startPage;
            _curItemIndexInPage = _startItemIndexInPage;

            // OnInactive leaves every tab off, so on reopening this is a real change and the bound
            // handler fires.
            _chapterToggles[_curChapter].isOn = true;

            _isJustOpened = true;
            isNeedBackFocus = true;
        }

        protected override void OnInactive()
        {
            base.OnInactive();

            // The group call and the loop together leave every tab off, so the next OnActive's
            // isOn = true counts as a change.
            _chapterToggleGroup.SetAllTogglesOff();
            for (int i = 0; i < _chapterToggles.Length; ++i)
            {
                _chapterToggles[i].isOn = false;
            }

            // A by-name open is temporary: restore the position saved before it.
            if (_startOpenType == LondonJournalOpenType.Name)
            {
                _startOpenType = _prevStartOpenType;
                _startChapter = _prevStartChapter;
                _startPage = _prevStartPage;
                _startItemIndexInPage = _prevStartItemIndexInPage;
            }
            // 변경된 Type이 NewItem이라면, 현재 상태를 저장하여 복구시 boss에서 새로 추가된 Item을 읽어들이도록 함
            else if (_startOpenType == LondonJournalOpenType.NewItem)
            {
                _prevStartChapter = _startChapter;
                _prevStartItemIndexInPage = _startItemIndexInPage;
                _prevStartPage = _startPage;
                _prevStartOpenType = _startOpenType;
            }

            // The next open is treated as a first open again, and a pending unlock is saved once
            // here rather than at each unlock.
            _didOpenFirst = false;
            if (_shouldSave)
            {
                GDEDataManager.Save();
                _shouldSave = false;
            }

            _isJustOpened = false;
            isNeedBackFocus = false;
            oldFocusedGO = null;
        }

        protected override void Initialize()
        {
            base.Initialize();

            // 게임 시작 후 언어 설정 맞게 출력
            Localize(true);
        }

        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_leftPageButton, OnLeftPageButtonClicked);
            this.BindButtonToHandler(_rightPageButton, OnRightPageButtonClicked);
            for (int i = 0; i < _itemListButtons.Length; ++i)
            {
                // The lambdas capture a per-iteration copy (index, chapter), not the shared
                // for-loop variable, so each button keeps its own slot or chapter.
                var index = i;
                this.BindButtonToHandler(_itemListButtons[i], () => OnLondonJournalItemButtonClicked(index));
            }
            for (int i = 0; i < _hintButtons.Length; ++i)
            {
                var index = i;
                this.BindButtonToHandler(_hintButtons[i], () => OnHintButtonClicked(index));
            }

            for (int i = 0; i < _chapterToggles.Length; ++i)
            {
                var chapter = i;
                this.BindToggleToHandler(_chapterToggles[i], (active) => OnChapterToggled(active, chapter));
            }

            this.BindButtonToHandler(_achievementButton, OnAchievementButtonClicked);
        }

        /// <summary>
        /// 다이얼로그 패드 값 입력을 받습니다.
        /// </summary>
        /// <param name="controllNumber">XBoxControll.</param>
        public bool OnControllDialog_SecondStep(XBoxControll controllNumber)
        {
            // Returns true only when the back-focus or Cancel branches move focus; page turns,
            // scrolling and the ChangeFocus fallback return false. LB and RB act only while their
            // page button is visible, then focus a slot on the new page.
            if (controllNumber == XBoxControll.PressLB)
            {
                if (_leftPageButton.gameObject.activeSelf)
                {
                    OnLeftPageButtonClicked();
                    SetFocusItemListToggles();
                }
            }
            else if (controllNumber == XBoxControll.PressRB)
            {
                if (_rightPageButton.gameObject.activeSelf)
                {
                    OnRightPageButtonClicked();
                    SetFocusItemListToggles();
                }
            }
            else if (controllNumber == XBoxControll.ChangeFocus)
            {
                // 포커스 역행
                if (isNeedBackFocus && oldFocusedGO != null)
                {
                    // Back to the item whose hint popup was opened, while the view is armed for
                    // it.
                    GUIRefocus.SetGUIFocus(oldFocusedGO);
                    return true;
                }

                // 챕터 탭은 활성화 된 토글로 이동
                for (int i = 0; i < _chapterToggles.Length; ++i)
                {
                    if (_chapterToggles[i].gameObject.activeSelf == false)
                    {
                        continue;
                    }

                    if (_chapterToggles[i].isOn == false)
                    {
                        continue;
                    }

                    GUIRefocus.SetGUIFocus(_chapterToggles[i].gameObject);
                    break;
                }
            }
            else if (controllNumber == XBoxControll.Cancel)
            {
                // Cancel steps focus back one level: from the achievement button to the first
                // usable slot, or from a slot to the tab that is on. If the achievement button is
                // focused but no slot is usable, it falls through and returns false.
                var curFocused = GUIRefocus.GetGUIFocus();
                // 현재 업적 버튼에 포커스
                if (_achievementButton.gameObject == curFocused)
                {
                    // 포커스 가능한 ItemList로 복귀
                    for (int i = 0; i < _itemListButtons.Length; ++i)
                    {
                        if (_itemListButtons[i].gameObject.activeSelf == false)
                        {
                            continue;
                        }
                        
                        if (_itemListButtons[i].interactable == false)
                        {
                            continue;
                        }

                        GUIRefocus.SetGUIFocus(_itemListButtons[i].gameObject);
                        return true;
                    }
                }

                for (int i = 0; i < _itemListButtons.Length; ++i)
                {
                    if (curFocused == _itemListButtons[i].gameObject)
                    {
                        // 활성화 된 챕터 탭으로 이동
                        for (int j = 0; j < _chapterToggles.Length; ++j)
                        {
                            if (_chapterToggles[j].isOn)
                            {
                                GUIRefocus.SetGUIFocus(_chapterToggles[j].gameObject);
                                return true;
                            }
                        }
                    }
                }
            }
            // right stick
            else if (controllNumber == XBoxControll.RightStickUp)
            {
                // Scrolls about 25 content units per input by turning that distance into a
                // normalized step, e.g. 25 / 500 = 0.05 for content 500 high.
                float contentHeight = _textScrollRect.content.GetHeight();
                _textScrollRect.verticalNormalizedPosition += 25f / contentHeight;
            }
            else if (controllNumber == XBoxControll.RightStickDown)
            {
                float contentHeight = _textScrollRect.content.GetHeight();
                _textScrollRect.verticalNormalizedPosition -= 25f / contentHeight;
            }

            return false;
        }

        public void SetFocusOpenByName()
        {
            // Uses the slot that SelectedItemChanged worked out for the named item, so that must
            // have run first.
            GUIRefocus.SetGUIFocus(_itemListButtons[_startItemIndexInPage].gameObject);
            _isOpenByName = false;
        }

        private void UpdateChapterTogglesNavigation()
        {
            // Links visible, interactable tabs into a vertical chain: each points up to the
            // previous usable tab, and that tab points down to it. For example, with tabs 0 and 2
            // usable, 0 goes down to 2 and 2 goes up to 0. Navigation is a struct, so it is
            // copied, edited and assigned back.
            Toggle firstToggle = null;
            for (int i = 0; i < _chapterToggles.Length; ++i)
            {
                var toggle = _chapterToggles[i];
                if (!toggle.gameObject.activeSelf || !toggle.interactable)
                {
                    continue;
                }

                if (firstToggle != null)
                {
                    var tempNav = firstToggle.navigation;
                    tempNav.selectOnDown = toggle;
                    firstToggle.navigation = tempNav;
                }

                var nav = toggle.navigation;
                nav.selectOnUp = firstToggle;
                nav.selectOnDown = null;
                toggle.navigation = nav;

                firstToggle = toggle;
            }
        }

        private void UpdateItemListTogglesNavigation()
        {
            // Builds the same vertical chain over usable slots, and points each one right to the
            // achievement button when it is visible. The button's left link is overwritten on
            // every pass, so it ends on the last usable slot.
            Button firstButton = null;
            Button rightNavigationButton = null;
            if (_achievementButton.gameObject.activeSelf)
            {
                rightNavigationButton = _achievementButton;
            }
            for (int i = 0; i < _itemListButtons.Length; ++i)
            {
                var button = _itemListButtons[i];
                if (!button.gameObject.activeSelf || !button.interactable)
                {
                    continue;
                }

                if (firstButton != null)
                {
                    var tempNav = firstButton.navigation;
                    tempNav.selectOnDown = button;
                    firstButton.navigation = tempNav;
                }

                var nav = button.navigation;
                nav.selectOnUp = firstButton;
                nav.selectOnRight = rightNavigationButton;
                nav.selectOnDown = null;
                button.navigation = nav;

                if (rightNavigationButton != null)
                {
                    var tempNav = rightNavigationButton.navigation;
                    tempNav.selectOnLeft = button;
                    rightNavigationButton.navigation = tempNav;
                }

                firstButton = button;
            }
        }

        private void SetFocusItemListToggles()
        {
            // 기본적으로 선택된 아이템
            for (int i = 0; i < _itemListButtons.Length; ++i)
            {
                if (!_itemListButtons[i].gameObject.activeSelf)
                {
                    continue;
                }
                else if (!_itemListButtons[i].interactable)
                {
                    continue;
                }
                else if (!_selectedImages[i].enabled)
                {
                    continue;
                }

                GUIRefocus.SetGUIFocus(_itemListButtons[i].gameObject);

                return;
            }

            // 그 외 활성화된 아이템리스트로
            for (int i = 0; i < _itemListButtons.Length; ++i)
            {
                if (!_itemListButtons[i].gameObject.activeSelf)
                {
                    continue;
                }
                else if (!_itemListButtons[i].interactable)
                {
                    continue;
                }

                GUIRefocus.SetGUIFocus(_itemListButtons[i].gameObject);
                break;
            }
        }

        private void Localize(bool isFromInitialize = false)
        {
            // Only the header is localized here; slot titles and descriptions are fetched again on
            // each ChangePage and ShowSelectedItem.
            _textHeader.text = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_LondonJournal_Title);
        }

        private void ChangePage(int page, int itemListIndex = 0, bool shouldShowTopUnlocked = false)
        {
            UnityEngine.Debug.LogFormat("Change Page : {0}, chapter : {1}", page, _curChapter);

            // Validate
            if (page <= 0 || page > _maxPage)
            {
                UnityEngine.Debug.LogError("page wrong : " + page);
                return;
            }

            _curPage = page;
            // Cleared so that a slot that cannot be shown leaves the panel empty rather than
            // showing the previous item's text.
            _textDescription.text = string.Empty;

            // set PageIndex
            _sb = _sb.Clear().Append(_curPage).Append("/").Append(_maxPage);
            _textPageIndex.text = _sb.ToString();

            int showDescriptionIndex = -1;
            for (int j = 0; j < _MAX_ITEM_PER_PAGE; ++j)
            {
                // Slots beyond the chapter's item count get -1 and are hidden.
                int itemIndex = GetItemIndex(_curChapter, page, j);

                // Set Title
                if (itemIndex != -1)
                {
                    SetItemListButtonActive(true, j);

                    _textItemListTitles[j].text = ResourceManager.GetLocalizedText(LondonJournal.ItemCollection[itemIndex].GDEData.localizedName);

                    // The hint button shows only for a locked item once the first ending has been
                    // seen. This must run before SetUnlockedItemListButton, which reads its active
                    // state to decide whether the slot is clickable.
                    _hintButtons[j].gameObject.SetActive(!LondonJournal.ItemCollection[itemIndex].GDEData.isUnlocked && MMTools.DidSeeFirstEnding());
                    SetUnlockedItemListButton(LondonJournal.ItemCollection[itemIndex].GDEData.isUnlocked, j);

                    // Keeps the first unlocked slot on the page.
                    if (showDescriptionIndex == -1)
                    {
                        if (LondonJournal.ItemCollection[itemIndex].GDEData.isUnlocked)
                        {
                            showDescriptionIndex = j;
                        }
                    }
                }
                else
                {
                    SetItemListButtonActive(false, j);
                }
            }

            // Paging and tab switches show the first unlocked slot, or slot 0 when none is
            // unlocked, which shows the empty text. Otherwise the requested slot is shown.
            if (shouldShowTopUnlocked)
            {
                showDescriptionIndex = (showDescriptionIndex != -1 ? showDescriptionIndex : 0);
                ShowSelectedItem(showDescriptionIndex);
            }
            else
            {
                ShowSelectedItem(itemListIndex);
            }

            // Rebuilt after ShowSelectedItem because the right-hand links depend on whether the
            // achievement button is now visible.
            UpdateItemListTogglesNavigation();
        }

        private void ShowSelectedItem(int buttonIndex)
        {
            // 먼저 설명 위치 초기화
            _textDescription.rectTransform.anchoredPosition = new Vector2(0, 0);

            int selectedItemIndex = GetItemIndex(_curChapter, _curPage, buttonIndex);
            // A slot with no item shows nothing, so the panel keeps whatever ChangePage or an
            // earlier call left.
            if (selectedItemIndex >= LondonJournal.ItemCollection.Count || selectedItemIndex == -1)
            {
                return;
            }

            LondonJournalItemViewModel selectedItem = LondonJournal.ItemCollection[selectedItemIndex];

            UnityEngine.Debug.LogFormat("selectedItem : {0}, unlocked : {1}", selectedItem.GDEData.name, selectedItem.GDEData.isUnlocked);
            // The achievement button shows only for an item with a non-empty category.
            _achievementButton.gameObject.SetActive(!string.IsNullOrEmpty(selectedItem.GDEData.achievementCategory));
            _selectedLondonItemsAchievementCategory = 
                (!string.IsNullOrEmpty(selectedItem.GDEData.achievementCategory)) ? 
                    selectedItem.GDEData.achievementCategory : string.Empty;
            
            // show description
            if (selectedItem.GDEData.isUnlocked)
            {
                _textDescription.text = ResourceManager.GetLocalizedText(selectedItem.GDEData.localizedDescriptionKey);
            }
            else
            {
                // A locked item shows the empty-entry text and hides the achievement button. It
                // returns before the highlight and tab navigation, so both stay as they were.
                _textDescription.text = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_LondonJournalItem_Desc_Empty);
                _achievementButton.gameObject.SetActive(false);
                return;
            }

            // Set SelctedImg
            for (int i = 0; i < _selectedImages.Length; ++i)
            {
                // Only the shown slot is highlighted; SetFocusItemListToggles relies on this.
                _selectedImages[i].enabled = (i == buttonIndex);
            }

            UpdateChapterTogglesNavigation();
        }

        private void OpenWithItemName(string itemName)
        {
            UnityEngine.Debug.LogFormat("OpenWithItemName : {0}", itemName);

            _isOpenByName = true;

            // Saves the current start position and type before overwriting them, so OnInactive can
            // restore them.
            _prevStartOpenType = _startOpenType;
            _startOpenType = LondonJournalOpenType.Name;
            _prevStartChapter = _startChapter;
            _prevStartPage = _startPage;
            _prevStartItemIndexInPage = _startItemIndexInPage;

            // Finds the item by its GDE name; SelectedItemChanged ignores a result of -1.
            int itemIndex = LondonJournal.ItemCollection.IndexOf(LondonJournal.ItemCollection.FirstOrDefault(item => string.Equals(itemName, item.GDEData.name)));

            SelectedItemChanged(itemIndex);
        }

        private void SetItemListButtonActive(bool active, int index)
        {
            // An empty slot is hidden and made non-clickable, and so is its hint button.
            _itemListButtonImages[index].enabled = active;
            _itemListButtons[index].interactable = active;
            _textItemListTitles[index].enabled = active;
            _hintButtons[index].gameObject.SetActive(active);
        }

        private void SetUnlockedItemListButton(bool active, int index)
        {
            // Locked titles use the disabled color. The slot is clickable if unlocked or if its
            // hint button shows, so a locked item with a hint opens the hint, and a locked one
            // without stays disabled.
            _textItemListTitles[index].color = !active ? MMTools.HexToColorRGBA(DISABLED_BUTTON_TEXT_COLOR) : MMTools.HexToColorRGBA(ENABLED_BUTTON_TEXT_COLOR);
            _selectedImages[index].enabled = false;

            if (_hintButtons[index].gameObject.activeSelf)
            {
                _itemListButtons[index].interactable = true;
            }
            else
            {
                _itemListButtons[index].interactable = active;
            }
        }

        /// <summary>
        /// Get selected item index by page view
        /// </summary>
        /// <param name="chapterNum">chapter number [0 ~ 4]</param>
        /// <param name="page">list page [1 ~ 2]</param>
        /// <param name="buttonIndex">list page's item button [0 ~ 3]</param>
        private int GetItemIndex(int chapterNum, int page, int buttonIndex)
        {
            // Maps a 1-based page and a slot to a position in the chapter's list: 4 × (page − 1) +
            // slot. For example, with 6 items, page 2 slot 1 gives 5, which is valid, and slot 2
            // gives 6, which is past the end and yields -1.
            int result = -1;
            int totalIdx = _MAX_ITEM_PER_PAGE * (page - 1) + buttonIndex;
            if (totalIdx >= LondonJournal.ItemIndexByChapterList[chapterNum].Count)
            {
                result = -1;
            }
            else
            {
                // The list holds indexes into LondonJournal.ItemCollection, not the items
                // themselves.
                result = LondonJournal.ItemIndexByChapterList[chapterNum].ElementAtOrDefault(totalIdx);
            }

            return result;
        }

        public override void SelectedItemChanged(int itemIndex)
        {
            // set data to startview value
            if (!LondonJournal.IsUFrameBindingFinished || itemIndex == -1)
            {
                return;
            }

            // Searches every chapter without stopping, so if an index sits in more than one
            // chapter list, the last one sets the start.
            for (int chapterNum = 0; chapterNum < LondonJournal.ItemIndexByChapterList.Count; ++chapterNum)
            {
                int findItemIndex = LondonJournal.ItemIndexByChapterList[chapterNum].FindIndex(a => a == itemIndex);

                // 이 책에 해당하지 않음
                if (findItemIndex == -1)
                {
                    continue;
                }

                _startChapter = chapterNum;
                // Position 5 gives page 5 / 4 + 1 = 2 and slot 5 % 4 = 1.
                _startPage = (findItemIndex / 4) + 1;
                if (_startPage == 0)
                {
                    _startPage = 1;
                }

                _startItemIndexInPage = findItemIndex % 4;
                // While the open type is NewItem, the prev fields follow, so a later by-name open
                // still restores to the new item.
                if (_startOpenType == LondonJournalOpenType.NewItem)
                {
                    _prevStartChapter = _startChapter;
                    _prevStartPage = _startPage;
                    _prevStartItemIndexInPage = _startItemIndexInPage;
                }
                UnityEngine.Debug.LogFormat("startChapter : {0}, startPage : {1}, startItemIndexInPage : {2}", _startChapter, _startPage, _startItemIndexInPage);
            }
        }

        private void SetChapterToggleActive()
        {
            // Before the first ending, tabs show up to the Dialogue System variable Chapter,
            // inclusive; e.g. Chapter 1 shows tabs 0 and 1.
            if (MMTools.DidSeeFirstEnding()) // 엔딩을 보았다면, 모든 챕터 보여줌
            {
                for (int i = 0; i < _chapterToggles.Length; ++i)
                {
                    _chapterToggles[i].gameObject.SetActive(true);
                }
            }
            else // 엔딩을 보지 않았다면, 현재 챕터까지만 보여줌
            {
                int currentChapterNum = DialogueLua.GetVariable("Chapter").AsInt;
                for (int i = 0; i < _chapterToggles.Length; ++i)
                {
                    _chapterToggles[i].gameObject.SetActive(i <= currentChapterNum);
                }
            }
        }

        private void SetMaxPage(int chapterNum)
        {
            // Rounds up: 6 items give 2 pages and 8 give 2. An empty chapter gives 0, so
            // ChangePage rejects page 1 and logs an error.
            _maxPage = (int)System.Math.Ceiling(LondonJournal.ItemIndexByChapterList[chapterNum].Count / 4.0f);
        }

        private void ResetViewData()
        {
            // Only the type of the saved position is reset; the prev chapter, page and slot keep
            // their values.
            _prevStartOpenType = LondonJournalOpenType.Default;
            _startOpenType = LondonJournalOpenType.Default;
            _startChapter = 0;
            _startPage = 1;
            _startItemIndexInPage = 0;
        }

        #region Event Handler

        private void OnLeftPageButtonClicked()
        {
            // Wraps from page 1 to the last page.
            _curPage--;
            if (_curPage <= 0)
            {
                _curPage = _maxPage;
            }

            ChangePage(_curPage, 0, true);
        }

        private void OnRightPageButtonClicked()
        {
            // Wraps from the last page to page 1.
            _curPage++;
            if (_curPage > _maxPage)
            {
                _curPage = 1;
            }

            ChangePage(_curPage, 0, true);
        }

        private void OnChapterToggled(bool active, int chapter)
        {
            // The group also calls this with false for the tab being turned off; only the tab
            // turning on acts.
            if (!active)
            {
                return;
            }

            // Must come before ChangePage, which checks the page against _maxPage.
            SetMaxPage(chapter);
            if (_didOpenFirst)
            {
                // After the first toggle, switching tabs goes to page 1 and shows the top unlocked
                // item; the slot argument is then unused.
                _curChapter = chapter;
                ChangePage(1, _curItemIndexInPage, true);
            }
            else
            {
                // The first toggle after opening keeps the start page and slot; _curChapter
                // already matches from OnActive.
                ChangePage(_curPage, _curItemIndexInPage, false);
                _didOpenFirst = true;
            }

            // 다이얼로그 패드 입력에 포커스
            if (_isJustOpened)
            {
                SetFocusItemListToggles();
            }
        }

        private void OnHintButtonClicked(int buttonIndex)
        {
            // Uses the same lookup and bounds check as ShowSelectedItem.
            int selectedItemIndex = GetItemIndex(_curChapter, _curPage, buttonIndex);
            if (selectedItemIndex >= LondonJournal.ItemCollection.Count || selectedItemIndex == -1)
            {
                return;
            }

            LondonJournalItemHintInfo hintInfo = LondonJournal.ItemCollection[selectedItemIndex].HintInfo;
            if (hintInfo.ShouldShowTimelineHint)
            {
                // chapterNumber is 0-based and is shown 1-based. The timeline template also takes
                // the EventName field of the hint's Dialogue System quest, so placeholder order
                // must match each template.
                _sb.Clear().AppendFormat(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_LondonJournal_TimelineAcquisitionInfo_Temp),
                    LondonJournal.ItemCollection[selectedItemIndex].GDEData.chapterNumber + 1, 
                    LondonJournal.ItemCollection[selectedItemIndex].HintInfo.LevelName, 
                    DialogueLua.GetLocalizedQuestField(LondonJournal.ItemCollection[selectedItemIndex].HintInfo.TimelineQuestMainName, "EventName").AsString, 
                    LondonJournal.ItemCollection[selectedItemIndex].HintInfo.AdditionalInfo);
            }
            else
            {
                _sb.Clear().AppendFormat(ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_LondonJournal_AcquisitionInfo_Temp),
                    LondonJournal.ItemCollection[selectedItemIndex].GDEData.chapterNumber + 1, 
                    LondonJournal.ItemCollection[selectedItemIndex].HintInfo.LevelName, 
                    LondonJournal.ItemCollection[selectedItemIndex].HintInfo.AdditionalInfo);
            }

            // Shows the hint in a one-button modal with left-aligned text and a 50-unit left
            // margin.
            Publish<ShowModalPopupCommand>(new ShowModalPopupCommand()
            {
                Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Hint),
                Description = _sb.ToString(),
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close),
                DescAlignmentType = AlignmentType.Left,
                Margins = new Vector4(50.0f, 0, 0, 0)
            });
        }

        private void OnLondonJournalItemButtonClicked(int index)
        {
            // A slot with a visible hint opens the hint instead of the description and becomes the
            // target for the back-focus input.
            if (_hintButtons[index].gameObject.activeSelf)
            {
                OnHintButtonClicked(index);
                oldFocusedGO = _itemListButtons[index].gameObject;
                return;
            }
            ShowSelectedItem(index);
        }

        private void OnAchievementButtonClicked()
        {
            // open achivement tab
            _journalUIView.ExecuteClose();
            // The journal is closed before the achievement screen is asked to open on the stored
            // category.
            Publish<OpenAchievementUICommand>(new OpenAchievementUICommand()
                {
                    AchievementCategory = _selectedLondonItemsAchievementCategory,
                }
            );
        }

        /// <summary>
        /// Command 형태로 Item 잠금 해제 요청. 
        /// 커맨드가 호출되여 페이지를 갱신하고 새 정보를 출력함.
        /// </summary>
        /// <param name="command">(GDE_Key)</param>
        private void OnUnlockLondonJournalItemHandler(UnlockLondonJournalItemCommand command)
        {
            // Validate. 이미 활성화 되었다면, 처리하지 않는다.
            int itemIndex = LondonJournal.ItemCollection.IndexOf(LondonJournal.ItemCollection.FirstOrDefault(item => string.Equals(item.GDEData.name, command.ItemGDEKey.Split('_')[1])));
            // The key must contain an underscore; the segment after the first one is the item
            // name. An unknown or already unlocked item is ignored, so repeated commands neither
            // save nor change the open state.
            if (itemIndex == -1 || LondonJournal.ItemCollection[itemIndex].GDEData.isUnlocked)
            {
                return;
            }

            // need to sace data
            _shouldSave = true;

            // force to open newly unlocked chapter
            _didOpenFirst = false;

            // Set before Execute, so any SelectedItemChanged that follows sees NewItem and also
            // copies the position into the prev fields.
            _startOpenType = LondonJournalOpenType.NewItem;
            _prevStartOpenType = _startOpenType;

            LondonJournal.Execute(command);

            UnityEngine.Debug.LogFormat("current chapter : {0}, _curItemIndexInPage : {1}, SelectecedItem : {2}", _startChapter, _startItemIndexInPage, LondonJournal.SelectedItem);
        }

        protected override void OnLoadGDEData(LoadGDEDataCommand command)
        {
            base.OnLoadGDEData(command);

            // Loads the items first, then their hint info.
            ExecuteLoadLondonJournalItems();
            ExecuteLoadLondonJournalItemHintInfo();
        }

        protected override void OnResetGDEDataResetEvent(ResetGDEDataEvent data)
        {
            base.OnResetGDEDataResetEvent(data);

            LondonJournal.ExecuteResetLondonJournalItems();
        }

        protected override void OnLoadGameDataCompletedEvent()
        {
            base.OnLoadGameDataCompletedEvent();

            // After a load, hint info, tab visibility and the start point all follow the loaded
            // state; the start chapter comes from Chapter, with 4 clamped to tab 3.
            LondonJournal.ExecuteLoadLondonJournalItemHintInfo();
            SetChapterToggleActive();
            ResetViewData();

            _startChapter = DialogueLua.GetVariable("Chapter").AsInt;
            // 4챕터 -> 3페이지
            if (_startChapter == _MAX_CHAPTER)
            {
                _startChapter = _MAX_CHAPTER - 1;
            }
        }
        #endregion // Event Handler

        private void OnTimeShiftEvent(TimeShiftEvent data)
        {
            // A time shift drops any saved or by-name position and starts again from the current
            // Chapter, clamped the same way.
            ResetViewData();
            _startChapter = DialogueLua.GetVariable("Chapter").AsInt;
            // 4챕터 -> 3페이지
            if (_startChapter == _MAX_CHAPTER)
            {
                _startChapter = _MAX_CHAPTER - 1;
            }
        }
    }
}
