/*
 * Runs a story-review journal screen. Category toggles choose between the quest journal and the
 * experiment journal. Chapter toggles narrow the quest journal. The chosen list fills a fixed pool
 * of element toggles, and the selected element is handed to a stone dialogue review panel. Control
 * moves through toggle changes: activation picks a category from a Dialogue System Lua variable,
 * the category handler shows chapters or the experiment list, the chapter handler fills the
 * elements and selects one, and the element handler passes it on. While a controller handler is
 * registered, each step also relinks up/down navigation and moves GUI focus, and OnControllDialog
 * turns controller input into scrolling, focus steps and stone paging.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;
using Welravia;
using PixelCrushers.DialogueSystem;
using TMPro;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;


namespace Welravia
{
    public class StoryReviewUIView : StoryReviewUIViewBase
    {
        /// <summary>
        /// These values are used directly as indices into _categoryToggleArray. The child order
        /// under ToggleGroupCategory must therefore match: child 0 is the quest journal and child 1
        /// is the experiment journal.
        /// </summary>
        private enum JournalCategory
        {
            QuestJournal,
            ExperimentJournal,
        }

        /// <summary>
        /// Number of elements that fit without scrolling. FocusCurQuestElement compares a
        /// zero-based index plus one against it.
        /// </summary>
        private const int _MAX_DISPLAYABLE_QUEST_ELEMENT = 5;

        /// <summary>
        /// -1 stands for no chapter. OnInactive restores this value when the screen closes.
        /// </summary>
        private int _lastSelectedChapterIndex = -1;
        private ToggleGroup _categoryToggleGroup;
        private Toggle[] _categoryToggleArray;
        private ToggleGroup _chapterToggleGroup;
        private Toggle[] _chapterToggleArray;

        private ToggleGroup _questElementToggleGroup;
        private ScrollRect _questElementScrollRect;
        private QuestElement[] _questElementArray;
        private List<string> _questNameList;

        /// <summary>
        /// When true, the next quest-journal element selection jumps to the last saved quest
        /// instead of the first interactable element. SelectQuestJournalElement clears it after one
        /// use, and SelectQuestJournalChapter and OnInactive set it again.
        /// </summary>
        private bool _shouldShowLastQuest = true;
        /// <summary>
        /// Focus-moving steps in the toggle handlers run only while this is true. OnActive sets it
        /// after the initial category selection, so that first selection does not move focus.
        /// </summary>
        private bool _isRegisteredXBoxControll;
        /// <summary>
        /// Number of active element toggles, recounted by SetFocusQuestElemental.
        /// UpdateQuestScrollPosition divides by this count minus one to turn an element's position
        /// into a scroll position.
        /// </summary>
        private int _enableQuestElementToggleCount;

        private TextMeshProUGUI _selectedChapterTitle;

        private StoneDialogueReviewInterface _stoneDialogueReviewInterface;
        private Transform _dialoguePanel;

        protected override void Awake()
        {
            base.Awake();

            // Every widget is found by a fixed path under uiContainer. If a child is renamed or
            // moved, Find returns null and setup fails here.
            _categoryToggleGroup = uiContainer.transform.Find("Contents/ToggleGroupCategory").gameObject.GetComponent<ToggleGroup>();
            _categoryToggleArray = new Toggle[_categoryToggleGroup.transform.childCount];
            for (int i = 0; i < _categoryToggleGroup.transform.childCount; i++)
            {
                _categoryToggleArray[i] = _categoryToggleGroup.transform.GetChild(i).GetComponent<Toggle>();
                // The loop variable is copied so each lambda captures its own index rather than
                // the final value of i.
                var index = i;
                this.BindToggleToHandler(_categoryToggleArray[i], active => OnCategoryToggleSelected(index, active));
            }

            var panelContents = uiContainer.transform.Find("Contents/PanelContents");
            _selectedChapterTitle = panelContents.Find("PanelList/PanelTitle/TextTitle").GetComponent<TextMeshProUGUI>();
            _chapterToggleGroup = panelContents.Find("ToggleGroupChapter").GetComponent<ToggleGroup>();
            _chapterToggleArray = new Toggle[_chapterToggleGroup.transform.childCount];
            for (int i = 0; i < _chapterToggleGroup.transform.childCount; i++)
            {
                _chapterToggleArray[i] = _chapterToggleGroup.transform.GetChild(i).GetComponent<Toggle>();
                var index = i;
                this.BindToggleToHandler(_chapterToggleArray[i], active => OnChapterToggleSelected(index, active));
                // Chapter toggles start hidden. SetQuestJournalChapterToggleActive shows them when
                // the quest journal is chosen.
                _chapterToggleArray[i].gameObject.SetActive(false);
            }

            _questElementScrollRect = panelContents.Find("PanelList/ScrollViewElementList").GetComponent<ScrollRect>();
            _questElementToggleGroup = _questElementScrollRect.transform.Find("Viewport/Content").GetComponent<ToggleGroup>();
            _questElementArray = new QuestElement[_questElementToggleGroup.transform.childCount];
            for (int i = 0; i < _questElementToggleGroup.transform.childCount; i++)
            {
                var toggle = _questElementToggleGroup.transform.GetChild(i).GetComponent<Toggle>();
                var index = i;
                this.BindToggleToHandler(toggle, active => OnQuestElementToggleSelected(index, active));
                // The array slot matches both the child order and the index passed to
                // OnQuestElementToggleSelected. Element i therefore always wraps child toggle i.
                _questElementArray[i] = new QuestElement(toggle);
            }

            _dialoguePanel = panelContents.Find("PanelDialogue");
            _stoneDialogueReviewInterface = new StoneDialogueReviewInterface(_dialoguePanel.gameObject);
        }

        protected override void Initialize()
        {
            base.Initialize();

            StoryReviewUI.PopupType = PopupType.NewScreen;
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // When the language changes, the dialogue data is rebuilt so journal entries can show
            // the new language. DisposeWith ties the subscription's lifetime to this view.
            this.OnEvent<LanguageChangedEvent>()
                .Subscribe(_ =>
                {
                    ExtractDialogueDataFromDialogueDB();
                })
                .DisposeWith(this);
        }

        protected override void OnActive()
        {
            base.OnActive();
            Debug.Log("OnActive");

            // The category is selected before the controller handler is registered and the flag is
            // set, so the handlers triggered here skip their focus changes. OnControllDialog's
            // ChangeFocus branch later focuses whichever category toggle is on.
            SelectJournalCategory();

            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            _isRegisteredXBoxControll = true;
        }

        protected override void OnInactive()
        {
            base.OnInactive();
            Debug.Log("OnInactive");

            // Clearing every group leaves no toggle on. The next OnActive then turns a category on
            // from off, which Unity counts as a value change.
            _categoryToggleGroup.SetAllTogglesOff();

            _chapterToggleGroup.SetAllTogglesOff();

            _questElementToggleGroup.SetAllTogglesOff();

            // The last-quest jump is re-armed for the next time the screen opens.
            _shouldShowLastQuest = true;
            _lastSelectedChapterIndex = -1;

            _stoneDialogueReviewInterface.Reset();

            if (XBoxController.instance != null)
            {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }

            _isRegisteredXBoxControll = false;
        }

        /// <summary>
        /// Pixels of content moved per stick step. It is divided by the content height to get a
        /// normalized step; for example, 25 over 1000 px of content gives 0.025.
        /// </summary>
        private const float SCROLL_SPEED = 25f;

        /// <summary>
        /// Returns true only when Cancel moved focus back one level inside the journal. Every other
        /// input returns false, including Cancel while focus is already on a category toggle, so
        /// that input is left unhandled here.
        /// </summary>
        private bool OnControllDialog(XBoxControll controllNumber)
        {
            if (controllNumber == XBoxControll.RightStickUp)
            {
                var contentHeight = _stoneDialogueReviewInterface.textScrollRect.content.GetHeight();
                // In a ScrollRect, a vertical normalized position of 1 is the top, so stick up
                // adds to it and stick down subtracts.
                _stoneDialogueReviewInterface.textScrollRect.verticalNormalizedPosition += SCROLL_SPEED / contentHeight;
            }
            else if (controllNumber == XBoxControll.RightStickDown)
            {
                var contentHeight = _stoneDialogueReviewInterface.textScrollRect.content.GetHeight();
                _stoneDialogueReviewInterface.textScrollRect.verticalNormalizedPosition -= SCROLL_SPEED / contentHeight;
            }
            else if (controllNumber == XBoxControll.ChangeFocus)
            {
                // Focuses the category toggle that is on. If no category is on, focus is left as
                // it is.
                for (int i = 0; i < _categoryToggleArray.Length; i++)
                {
                    if (_categoryToggleArray[i].isOn)
                    {
                        GUIRefocus.SetGUIFocus(_categoryToggleArray[i].gameObject);
                        break;
                    }
                }
            }
            else if (controllNumber == XBoxControll.Cancel)
            {
                // Cancel steps one level back: from an element to its chapter, from a chapter to
                // the quest category, and anywhere in the experiment journal to its category.
                var curFocus = GUIRefocus.GetGUIFocus();

                for (int i = 0; i < _categoryToggleArray.Length; i++)
                {
                    if (curFocus == _categoryToggleArray[i].gameObject)
                        return false;
                }

                // If focus is on an element but no chapter toggle is on, neither loop matches and
                // the method falls through to return false.
                if (_categoryToggleArray[(int)JournalCategory.QuestJournal].isOn)
                {
                    for (int i = 0; i < _questElementArray.Length; i++)
                    {
                        if (curFocus == _questElementArray[i].elementToggle.gameObject)
                        {
                            for (int j = 0; j < _chapterToggleArray.Length; j++)
                            {
                                if (_chapterToggleArray[j].isOn)
                                {
                                    GUIRefocus.SetGUIFocus(_chapterToggleArray[j].gameObject);
                                    return true;
                                }
                            }
                        }
                    }

                    for (int i = 0; i < _chapterToggleArray.Length; i++)
                    {
                        if (curFocus == _chapterToggleArray[i].gameObject)
                        {
                            GUIRefocus.SetGUIFocus(_categoryToggleArray[(int)JournalCategory.QuestJournal].gameObject);
                            return true;
                        }
                    }
                }
                else
                {
                    // The experiment journal has no chapter level. Cancel from any non-category
                    // widget therefore goes straight to the experiment category.
                    GUIRefocus.SetGUIFocus(_categoryToggleArray[(int)JournalCategory.ExperimentJournal].gameObject);
                    return true;
                }
            }
            else if (controllNumber == XBoxControll.PressLB)
            {
                _stoneDialogueReviewInterface.StoneLeftClick();
            }
            else if (controllNumber == XBoxControll.PressRB)
            {
                _stoneDialogueReviewInterface.StoneRightClick();
            }
            else if (controllNumber == XBoxControll.PostChangeFocus)
            {
                // After focus has moved, the element list is scrolled so the focused element comes
                // into view.
                UpdateQuestScrollPosition();
            }

            return false;
        }

        /// <summary>
        /// Counts only active element toggles to find the focused one's position, then maps that
        /// position linearly from top to bottom. For example, with 5 active elements, focus on the
        /// third gives 2/4 = 0.5, the first gives 1 (top) and the last gives 0 (bottom). If focus
        /// is not on an element, nothing changes.
        /// </summary>
        private void UpdateQuestScrollPosition()
        {
            var curFocus = GUIRefocus.GetGUIFocus();

            if (curFocus == null)
                return;

            int index = 0;
            for (int i = 0; i < _questElementArray.Length; i++)
            {
                if (!_questElementArray[i].elementToggle.gameObject.activeSelf)
                    continue;

                if (curFocus == _questElementArray[i].elementToggle.gameObject)
                {
                    // Uses the count left by the last SetFocusQuestElemental call, not a fresh
                    // count.
                    var factor = (index / (float)(_enableQuestElementToggleCount - 1));
                    _questElementScrollRect.verticalNormalizedPosition = 1f - factor;
                    break;
                }

                index++;
            }
        }

        /// <summary>
        /// Builds explicit up/down links so the controller skips hidden or non-interactable chapter
        /// toggles. Each usable toggle links up to the previous usable one, and that one links down
        /// to it. Skipped toggles lose both links. For example, if toggles 0, 1 and 3 are usable
        /// and 2 is hidden, 1 goes down to 3 and 3 goes up to 1.
        /// </summary>
        private void UpdateChapterNavigation()
        {
            Toggle lastActiveToggle = null;
            for (int i = 0; i < _chapterToggleArray.Length; i++)
            {
                Toggle currentToggle = _chapterToggleArray[i];
                if (!currentToggle.gameObject.activeSelf || !currentToggle.interactable)
                {
                    // Navigation is a struct, so it is copied, changed and assigned back; changing
                    // the copy alone would have no effect.
                    var nav = currentToggle.navigation;
                    nav.selectOnUp = null;
                    nav.selectOnDown = null;
                    currentToggle.navigation = nav;
                }
                else
                {
                    if (lastActiveToggle != null)
                    {
                        var nav = lastActiveToggle.navigation;
                        nav.selectOnDown = currentToggle;
                        lastActiveToggle.navigation = nav;
                    }

                    var curNav = currentToggle.navigation;
                    curNav.selectOnUp = lastActiveToggle;
                    // The down link is cleared here and set later only if a further usable toggle
                    // follows, so the last usable toggle ends with no down link.
                    curNav.selectOnDown = null;
                    currentToggle.navigation = curNav;
                    lastActiveToggle = currentToggle;
                }
            }
        }

        /// <summary>
        /// Applies the same up/down linking as UpdateChapterNavigation to the element toggles. Call
        /// it after the pool has been refilled, because it reads which toggles are active.
        /// </summary>
        private void UpdateQuestElementalNavigation()
        {
            Toggle lastActiveToggle = null;
            for (int i = 0; i < _questElementArray.Length; i++)
            {
                Toggle currentToggle = _questElementArray[i].elementToggle;
                if (!currentToggle.gameObject.activeSelf || !currentToggle.interactable)
                {
                    var nav = currentToggle.navigation;
                    nav.selectOnUp = null;
                    nav.selectOnDown = null;
                    currentToggle.navigation = nav;
                }
                else
                {
                    if (lastActiveToggle != null)
                    {
                        var nav = lastActiveToggle.navigation;
                        nav.selectOnDown = currentToggle;
                        lastActiveToggle.navigation = nav;
                    }

                    var curNav = currentToggle.navigation;
                    curNav.selectOnUp = lastActiveToggle;
                    curNav.selectOnDown = null;
                    currentToggle.navigation = curNav;
                    lastActiveToggle = currentToggle;
                }
            }
        }

        /// <summary>
        /// Focuses the first chapter toggle that is shown, interactable and on. If none qualifies,
        /// focus is not changed.
        /// </summary>
        private void SetFocusChapter()
        {
            for (int i = 0; i < _chapterToggleArray.Length; i++)
            {
                var toggle = _chapterToggleArray[i];
                if (!toggle.gameObject.activeSelf)
                    continue;

                if (!toggle.interactable)
                    continue;

                if (!toggle.isOn)
                    continue;

                GUIRefocus.SetGUIFocus(toggle.gameObject);
                break;
            }
        }

        /// <summary>
        /// The loop does not stop at the first match; hasSelected keeps it running so every active
        /// toggle is counted. Focus goes only to the first active, interactable toggle that is on.
        /// </summary>
        private void SetFocusQuestElemental()
        {
            var hasSelected = false;
            _enableQuestElementToggleCount = 0;
            for (int i = 0; i < _questElementArray.Length; i++)
            {
                var toggle = _questElementArray[i].elementToggle;
                if (!toggle.gameObject.activeSelf)
                    continue;

                _enableQuestElementToggleCount++;

                if (!toggle.interactable)
                    continue;

                if (!toggle.isOn)
                    continue;

                if (hasSelected)
                    continue;

                GUIRefocus.SetGUIFocus(toggle.gameObject);
                hasSelected = true;
            }
        }

        private void SelectJournalCategory()
        {
            // The starting category comes from the quest named by LastSavedQuestMainName. If the
            // name is null, empty or nil, an error is logged and no category is turned on.
            string lastSavedQuestMainName = DialogueLua.GetVariable("LastSavedQuestMainName").AsString;
            Debug.Log("lastSavedQuestMainName : " + lastSavedQuestMainName);

            if (MMTools.IsNullOrEmptyOrNil(lastSavedQuestMainName))
            {
                Debug.LogError("should not occur!!. lastSavedQuestMainName is null or empty or nil! : " + lastSavedQuestMainName);
                return;
            }

            var isExperimentJournal = DialogueLua.GetQuestField(lastSavedQuestMainName, "IsExperimentJournal").AsBool;
            if (isExperimentJournal)
            {
                // Turning the toggle on runs OnCategoryToggleSelected through the handler bound in
                // Awake, and the toggle group turns the other category off.
                _categoryToggleArray[(int)JournalCategory.ExperimentJournal].isOn = true;
            }
            else
            {
                _categoryToggleArray[(int)JournalCategory.QuestJournal].isOn = true;
            }
        }

        /// <summary>
        /// On deselection, only the category's own handler runs. On selection, navigation is
        /// rebuilt after the handler has filled the lists, because the rebuild reads which toggles
        /// are active. With a controller registered, focus then goes to the selected chapter (quest
        /// journal) or the selected element (experiment journal).
        /// </summary>
        private void OnCategoryToggleSelected(int categoryIndex, bool active)
        {
            Debug.LogFormat("categoryIndex : {0}, active : {1}", categoryIndex, active);
            if (categoryIndex == (int)JournalCategory.QuestJournal)
            {
                OnQuestJournalToggleSelected(active);
            }
            else if (categoryIndex == (int)JournalCategory.ExperimentJournal)
            {
                OnExperimentJournalToggleSelected(active);
            }

            if (active == false)
                return;

            UpdateChapterNavigation();
            UpdateQuestElementalNavigation();
            if (_isRegisteredXBoxControll)
            {
                if (categoryIndex == (int)JournalCategory.QuestJournal)
                {
                    SetFocusChapter();
                }
                else
                {
                    SetFocusQuestElemental();
                }
            }
        }

        /// <summary>
        /// Only turning a toggle on hands its element to the stone panel. Turning one off leaves
        /// the panel showing what it had.
        /// </summary>
        public void OnQuestElementToggleSelected(int questElementIndex, bool active)
        {
            Debug.LogFormat("OnQuestElementToggleSelected. index : {0}, active : {1}", questElementIndex, active);
            if (active)
            {
                _stoneDialogueReviewInterface.QuestElement = _questElementArray[questElementIndex];
            }
        }

        private void OnQuestJournalToggleSelected(bool active)
        {
            if (active)
            {
                // Chapters are shown before one is turned on, so the navigation rebuilt afterwards
                // sees them as active.
                SetQuestJournalChapterToggleActive(true);
                SelectQuestJournalChapter();
                Debug.Log("Select QuestJournal Category");
            }
            else
            {
                // The chapter selection is cleared before the toggles are hidden, so reopening the
                // quest journal picks a chapter afresh.
                _chapterToggleGroup.SetAllTogglesOff();
                SetQuestJournalChapterToggleActive(false);
                Debug.Log("Deselect QuestJournal Category");
            }
        }

        /// <summary>
        /// After the first ending, every chapter toggle is shown. Otherwise only indices up to the
        /// Lua Chapter value are shown; for example, Chapter 2 shows toggles 0, 1 and 2. Passing
        /// false hides them all.
        /// </summary>
        private void SetQuestJournalChapterToggleActive(bool active)
        {
            if (active)
            {
                if (MMTools.DidSeeFirstEnding())
                {
                    for (int i = 0; i < _chapterToggleArray.Length; i++)
                    {
                        _chapterToggleArray[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    int curChapter = DialogueLua.GetVariable("Chapter").AsInt;

                    for (int i = 0; i < _chapterToggleArray.Length; i++)
                    {
                        _chapterToggleArray[i].gameObject.SetActive(i <= curChapter);
                    }
                }
            }
            else
            {
                for (int i = 0; i < _chapterToggleArray.Length; i++)
                {
                    _chapterToggleArray[i].gameObject.SetActive(active);
                }
            }
        }

        /// <summary>
        /// Re-arms the jump to the last quest, both here and in the stone panel. The chapter comes
        /// from the last saved non-experiment quest, or from the current Lua Chapter when there is
        /// no such quest.
        /// </summary>
        private void SelectQuestJournalChapter()
        {
            _shouldShowLastQuest = true;
            _stoneDialogueReviewInterface.SetShouldShowLastStoneDialogue(true);

            int selectedChapter = 0;

            string lastSavedQuestMainName = DialogueLua.GetVariable("LastSavedQuestMainNameExceptExperimentJournal").AsString;
            Debug.Log("lastSavedQuestMainNameExceptExperimentJournal : " + lastSavedQuestMainName);

            if (MMTools.IsNullOrEmptyOrNil(lastSavedQuestMainName))
            {
                selectedChapter = DialogueLua.GetVariable("Chapter").AsInt;
            }
            else
            {
                selectedChapter = DialogueLua.GetQuestField(lastSavedQuestMainName, "Chapter").AsInt;
            }

            // The chapter number indexes the toggle array directly, so it must be below the number
            // of chapter toggles.
            _chapterToggleArray[selectedChapter].isOn = true;
        }

        /// <summary>
        /// chapterNum is the toggle's index. It also serves as the key into _chapterDialogueDict
        /// and in the chapter data key. Selecting a chapter fills and selects an element, then
        /// relinks element navigation and, with a controller, focuses the element.
        /// </summary>
        private void OnChapterToggleSelected(int chapterNum, bool active)
        {
            Debug.Log("chapterNum : " + chapterNum);
            if (active)
            {
                ShowQuestJournalElementList(chapterNum);
                SelectQuestJournalElement();
            }

            if (active == false)
                return;

            UpdateQuestElementalNavigation();
            if (_isRegisteredXBoxControll)
            {
                SetFocusQuestElemental();
            }
        }

        private void ShowQuestJournalElementList(int chapterNum)
        {
            Debug.LogFormat("_lastSelectedChapterIndex : {0}, chatperNum : {1}", _lastSelectedChapterIndex, chapterNum);

            // Turning the element toggles off first keeps the previous chapter's selection from
            // carrying over.
            _questElementToggleGroup.SetAllTogglesOff();
            var questDialogueList = _chapterDialogueDict[chapterNum].questDialogueList;

            Debug.Log("questDialogueList.count : " + questDialogueList.Count);
            // Fills the fixed pool in list order, and slots past the list's end get null. For
            // example, a pool of 8 with a list of 3 fills slots 0–2 and nulls slots 3–7. Entries
            // beyond the pool size are not shown.
            for (int i = 0; i < _questElementArray.Length; i++)
            {
                if (i < questDialogueList.Count)
                {
                    _questElementArray[i].QuestDialogue = questDialogueList[i];
                }
                else
                {
                    _questElementArray[i].QuestDialogue = null;
                }
            }

            // The title comes from data keyed by the chapter number, for example
            // "ChapterDirection_3".
            var chapterData = new GDEGame_ChapterDirectionData("ChapterDirection_" + chapterNum);
            _selectedChapterTitle.text = ResourceManager.GetLocalizedText(chapterData.chapterNameLocalKey);

            // (0, 1) puts the list back at its top-left corner for the new chapter.
            _questElementScrollRect.normalizedPosition = new Vector2(0, 1);
        }

        /// <summary>
        /// There are three cases. On the first call after re-arming with no saved quest, or on any
        /// later call, the first interactable element is selected. With a saved quest, the element
        /// whose questMainName matches is selected, or element 0 if none matches. If no
        /// interactable element is found, the stone panel is cleared.
        /// </summary>
        private void SelectQuestJournalElement()
        {
            string lastSavedQuestMainNameExceptExperimentJournal = DialogueLua.GetVariable("LastSavedQuestMainNameExceptExperimentJournal").AsString;
            Debug.Log("lastSavedQuestMainNameExceptExperimentJournal : " + lastSavedQuestMainNameExceptExperimentJournal);

            if (_shouldShowLastQuest)
            {
                _shouldShowLastQuest = false;

                if (MMTools.IsNullOrEmptyOrNil(lastSavedQuestMainNameExceptExperimentJournal))
                {
                    for (int i = 0; i < _questElementArray.Length; i++)
                    {
                        if (_questElementArray[i].elementToggle.interactable)
                        {
                            _questElementArray[i].elementToggle.isOn = true;
                            UpdateQuestScrollPosition();
                            return;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _questElementArray.Length; i++)
                    {
                        if (_questElementArray[i].QuestDialogue == null)
                            continue;

                        if (string.IsNullOrEmpty(_questElementArray[i].QuestDialogue.questMainName))
                            continue;

                        if (string.Equals(_questElementArray[i].QuestDialogue.questMainName, lastSavedQuestMainNameExceptExperimentJournal))
                        {
                            _questElementArray[i].elementToggle.isOn = true;
                            UpdateQuestScrollPosition();
                            return;
                        }
                    }

                    // The saved quest is not in this chapter's list, so the first slot is chosen
                    // instead.
                    _questElementArray[0].elementToggle.isOn = true;
                    UpdateQuestScrollPosition();
                    return;
                }
            }
            else
            {
                for (int i = 0; i < _questElementArray.Length; i++)
                {
                    if (_questElementArray[i].elementToggle.interactable)
                    {
                        _questElementArray[i].elementToggle.isOn = true;
                        UpdateQuestScrollPosition();
                        return;
                    }
                }
            }

            _stoneDialogueReviewInterface.ClearDialogue();
        }

        private void FocusCurQuestElement(int targetQuestElementIndex)
        {
            Debug.Log("targetQuestElementIndex : " + targetQuestElementIndex);

            // Scrolls to the bottom only for an index past the visible count. For example, index 5
            // gives 6 > 5, which scrolls, while index 4 does not.
            if (_MAX_DISPLAYABLE_QUEST_ELEMENT < targetQuestElementIndex + 1)
            {
                _questElementScrollRect.verticalNormalizedPosition = 0;
            }
        }

        /// <summary>
        /// Deselecting does nothing here. The pool stays filled until another list is loaded into
        /// it.
        /// </summary>
        private void OnExperimentJournalToggleSelected(bool active)
        {
            if (active)
            {
                ShowExperimentJournalElementList();
                SelectExperimentJournalElement();
            }
        }

        /// <summary>
        /// Fills the pool the same way as ShowQuestJournalElementList, but from
        /// _experimentJournalDialogueList and under the localized experiment-log title.
        /// </summary>
        private void ShowExperimentJournalElementList()
        {
            Debug.Log("ShowExperimentJournalElementList");
            _questElementToggleGroup.SetAllTogglesOff();
            Debug.Log("questDialogueList.count : " + _experimentJournalDialogueList.Count);
            for (int i = 0; i < _questElementArray.Length; i++)
            {
                if (i < _experimentJournalDialogueList.Count)
                {
                    _questElementArray[i].QuestDialogue = _experimentJournalDialogueList[i];
                }
                else
                {
                    _questElementArray[i].QuestDialogue = null;
                }
            }

            _questElementToggleGroup.SetAllTogglesOff();

            _selectedChapterTitle.text = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_ExperimentLog);

            _questElementScrollRect.normalizedPosition = new Vector2(0, 1);
        }

        private void SelectExperimentJournalElement()
        {
            // The current Lua Chapter value is used directly as the element index, so Chapter 2
            // selects the third entry. The value must be below the pool size.
            int curChapter = DialogueLua.GetVariable("Chapter").AsInt;
            _questElementArray[curChapter].elementToggle.isOn = true;
            UpdateQuestScrollPosition();
        }

        /// <summary>
        /// After the base handling of a quest's end, publishes a command to show the story review's
        /// new-notice marker.
        /// </summary>
        protected override void OnQuestEndEvent(ConversationEvent data)
        {
            base.OnQuestEndEvent(data);
            this.Publish(new ShowStoryReviewUINewNoticeCommand());
        }
    }
}
