/*
 * Presents the quest journal as a paged board in which each page shows one unlocked journal item
 * from the QuestJournal view model: its localized title and up to five info slots, laid out by the
 * board group that matches the item's info count. Awake caches the popup, the header, the page
 * controls and the five board groups. ChangePage fills the right group, while PrevPage and
 * NextPage step through UnlockedItemNumDict in its enumeration order. _gameOrderDictIndex, a
 * position in that dictionary, and _currentItemNum, an index into ItemCollection, hold the shared
 * page state. Quest-end, time-shift and load events update the unlock state and the paging
 * buttons, and opening an info popup marks that info verified and writes the flag back into a
 * Dialogue System Lua quest field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using UniRx;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Services;
using UnityEngine;
using UnityEngine.UI;
using SmoothMoves;
using TMPro;
using Steamworks;

namespace Welravia
{

    public class QuestJournalUIView : QuestJournalUIViewBase
    {

        /// <summary>
        /// Holds the components of one board group. For the group with i slots every array has
        /// length i, so element j addresses ButtonQuestInfo{j+1} under QuestCount{i}.
        /// </summary>
        public class QuestInfoObject
        {
            public Button[]     popupButtons;
            public Image[]      images;
            public Image[]      frameImages;
            public GameObject[] notices;
        }

        /// <summary>
        /// Number of board groups and the largest info count a page can show. Awake builds groups 1
        /// to 5, and ChangePage hides the first five board children before showing one.
        /// </summary>
        private const int       MAX_QUESTITEM_COUNT = 5;
        private const string    ESSENTIAL_FRAME_GDEKEY = @"Sprite_QuestJournalItemInfo_Essential";
        private const string    NORMAL_FRAME_GDEKEY = @"Sprite_QuestJournalItemInfo_Normal";
        private const string    CLOSED_ENVELOPE_SPRITE_KEY = @"Sprite_QuestJournal_Envelope_Closed";
        private const string    OPENED_ENVELOPE_SPRITE_KEY = @"Sprite_QuestJournal_Envelope_Opened";


        /// <summary>
        /// Reused builder for the hierarchy paths looked up in Awake.
        /// </summary>
        private StringBuilder   _sb;

        private GameObject          _itemInfoPopup;
        private TextMeshProUGUI     _itemInfoPopupTitleText;
        private Image               _itemInfoPopupImage;
        private TextMeshProUGUI     _itemInfoPopupDescriptionText;
        private Button              _itemInfoPopupCloseButton;

        private Transform           _header;
        private TextMeshProUGUI     _questTitle;
        private Button              _pageToLeftButton;
        private Button              _pageToRightButton;

        private Transform           _board;
        /// <summary>
        /// Element k describes the group QuestCount{k+1}, so an item with n infos is drawn through
        /// element n-1.
        /// </summary>
        private List<QuestInfoObject>
                                    _gameobjectQuestInfos;
        /// <summary>
        /// Board children in hierarchy order. ChangePage activates element n-1 for an item with n
        /// infos, which relies on the children being ordered QuestCount1 to QuestCount5.
        /// </summary>
        private List<GameObject>    _questInfoGOsList;

        private Button              _timelineButton;

        /// <summary>
        /// Position within the enumeration of UnlockedItemNumDict. It is neither a game order nor
        /// an item number; GetItemNum converts it into an item number.
        /// </summary>
        private int                 _gameOrderDictIndex = 0;
        /// <summary>
        /// Index into QuestJournal.ItemCollection of the page last chosen. OnActive and Localize
        /// read it.
        /// </summary>
        private int                 _currentItemNum = 0;

        /// <summary>
        /// Total page count shown after the slash in the page text. It is refreshed from the
        /// unlocked dictionary's count.
        /// </summary>
        private int                 _maxPage;
        private TextMeshProUGUI     _pageText;

        /// <summary>
        /// Set by OpenWithQuestMainName so that OnActive does not replace the page it picked. It is
        /// cleared when the view goes inactive.
        /// </summary>
        private bool                _shouldOpenWithQuestName;

        private JournalUIView       _journalUIView;
        /// <summary>
        /// Focused object from before the info popup opened. OnClosePopupClicked hands focus back
        /// to it.
        /// </summary>
        private GameObject          _oldFocusGO;
        
        protected override void Awake()
        {
            base.Awake();

            _sb = new StringBuilder();

            _itemInfoPopup = this.transform.Find("UIContainer/PnlQuestInfoPopup").gameObject;
            _itemInfoPopupTitleText = _itemInfoPopup.transform.Find("QuestInfoTitle/TextTitle").GetComponent<TextMeshProUGUI>();
            _itemInfoPopupImage = _itemInfoPopup.transform.Find("ImageQuestInfo").GetComponent<Image>();
            _itemInfoPopupDescriptionText = _itemInfoPopup.transform.Find("Description/TextDescription").GetComponent<TextMeshProUGUI>();
            _itemInfoPopupCloseButton = _itemInfoPopup.transform.Find("ButtonCloseQuestInfoPopup").GetComponent<Button>();

            _header = uiContainer.transform.Find("QuestHeader");
            _questTitle = _header.Find("QuestTitle/ImageBackground/TextQuestTitle").GetComponent<TextMeshProUGUI>();
            _pageToLeftButton = _header.Find("ButtonLeft").GetComponent<Button>();
            _pageToRightButton = _header.Find("ButtonRight").GetComponent<Button>();

            _board = uiContainer.transform.Find("Board");
            _questInfoGOsList = new List<GameObject>();
            for (var i = 0; i < _board.childCount; ++i)
            {
                _questInfoGOsList.Add(_board.GetChild(i).gameObject);
            }

            _gameobjectQuestInfos = new List<QuestInfoObject>();
            _gameobjectQuestInfos.Clear();

            // Group i has i slots. For example, i = 3 finds QuestCount3/ButtonQuestInfo1..3 along
            // with each slot's ImageQuestInfo and ImageNotice children.
            for (var i = 1; i <= MAX_QUESTITEM_COUNT; ++i)
            {
                //QuestCount1 ~ 5/ButtonQuestInfo1 ~ 5/ImageQuestInfo
                var questInfo = new QuestInfoObject();
                questInfo.popupButtons = new Button[i];
                questInfo.images = new Image[i];
                questInfo.frameImages = new Image[i];
                questInfo.notices = new GameObject[i];

                for (var j = 0; j < i; ++j)
                {
                    _sb.Clear().Append("QuestCount").Append(i).Append("/ButtonQuestInfo").Append(j + 1);
                    questInfo.popupButtons[j] = _board.Find(_sb.ToString()).GetComponent<Button>();
                    // The frame image is the Image component on the slot's button itself.
                    questInfo.frameImages[j] = questInfo.popupButtons[j].transform.GetComponent<Image>();

                    _sb.Clear().Append("QuestCount").Append(i).Append("/")
                        .Append("ButtonQuestInfo").Append(j + 1).Append("/")
                        .Append("ImageQuestInfo");
                    questInfo.images[j] = _board.Find(_sb.ToString()).GetComponent<Image>();
                    questInfo.notices[j] = _board.Find($"QuestCount{i}/ButtonQuestInfo{j + 1}/ImageNotice").gameObject;
                }

                _gameobjectQuestInfos.Add(questInfo);
            }

            _timelineButton = uiContainer.transform.Find("ButtonGoToTimeline").GetComponent<Button>();

            _pageText = uiContainer.transform.Find("TextPage").GetComponent<TextMeshProUGUI>();

            _journalUIView = transform.GetComponent<JournalUIView>();

            _maxPage = 0;

            _shouldOpenWithQuestName = false;

        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Unlock quest journal item info.
            this.OnEvent<UnlockQuestJournalItemInfoCommand>().Subscribe(QuestJournal.Execute).DisposeWith(this);

            // Routes the requested quest main name to OpenWithQuestMainName, which picks the page
            // and shows the view.
            this.OnEvent<OpenQuestJournalCommand>().Subscribe(a =>
            {
                OpenWithQuestMainName(a.QuestMainName);
            }).DisposeWith(this);

            this.OnEvent<TimeShiftEvent>().Subscribe(OnTimeShiftEvent).DisposeWith(this);

            // Re-reads the localized title of the current page after a language switch.
            this.OnEvent<LanguageChangedEvent>()
                .Subscribe((_) => { Localize(); })
                .DisposeWith(this);
        }

        public override void Bind()
        {
            base.Bind();

            _itemInfoPopupCloseButton.BindButtonToHandler(this, OnClosePopupClicked);
            _pageToLeftButton.BindButtonToHandler(this, PrevPage);
            _pageToRightButton.BindButtonToHandler(this, NextPage);

            // Closes this view, switches off the parent journal UI, and then requests the timeline
            // UI, in that order.
            _timelineButton.BindButtonToHandler(this, () =>
            {
                ExecuteClose();
                
                _journalUIView.JournalUI.IsActive = false;

                this.Publish(new OpenTimelineUICommand());
            });

        }

        protected override void OnActive()
        {
            base.OnActive();

            // When the view was opened by quest name, the page is already set. Otherwise the view
            // reopens at the last chosen item.
            if (_shouldOpenWithQuestName == false)
            {
                ChangePage(_currentItemNum);
            }

        }

        protected override void OnInactive()
        {
            base.OnInactive();

            _shouldOpenWithQuestName = false;

            // Hides the slot underlines and forgets the saved focus so that a later popup starts
            // clean.
            ExtraProcessDisable();

            _oldFocusGO = null;
        }

        /// <summary>
        /// Walks every slot of every group and hides its "UnderLine" child wherever the button has
        /// one.
        /// </summary>
        public void ExtraProcessDisable()
        //------------------------------------------------------------------------------------------
        {
            for (int ii = 0; ii < _gameobjectQuestInfos.Count; ii++)
            {
                QuestInfoObject questInfoObject = _gameobjectQuestInfos[ii];
                for (int jj = 0; jj < questInfoObject.popupButtons.Length; jj++)
                {
                    var underline = questInfoObject.popupButtons[jj].transform.Find("UnderLine");
                    if (underline != null)
                    {
                        underline.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Handles controller input. LB and RB turn the page only while the matching arrow is
        /// active, which is only when more than one item is unlocked; focus then moves to the first
        /// slot of the group used by the new page. ChangeFocus moves focus to that slot without
        /// paging and returns false when no page is valid. Cancel is the only input that returns
        /// true.
        /// </summary>
        public bool OnControllDialog_SecondStep(XBoxControll controllNumber)
        //------------------------------------------------------------------------------------------
        {
            if (controllNumber == XBoxControll.PressLB)
            {
                if (this._pageToLeftButton.gameObject.activeSelf == true)
                {
                    this.PrevPage();

                    var itemNum = this.GetItemNum(_gameOrderDictIndex);
                    QuestJournalItemViewModel itemViewModel = QuestJournal.ItemCollection[itemNum];

                    // An item with n infos is drawn by group element n-1, so its first slot is the
                    // focus target.
                    var questInfoObject = _gameobjectQuestInfos[itemViewModel.InfoCollection.Count - 1];
                    GUIRefocus.SetGUIFocus(questInfoObject.popupButtons[0].gameObject);
                }
            }
            else if (controllNumber == XBoxControll.PressRB)
            {
                if (this._pageToRightButton.gameObject.activeSelf == true)
                {
                    this.NextPage();

                    var itemNum = this.GetItemNum(_gameOrderDictIndex);
                    QuestJournalItemViewModel itemViewModel = QuestJournal.ItemCollection[itemNum];

                    var questInfoObject = _gameobjectQuestInfos[itemViewModel.InfoCollection.Count - 1];
                    GUIRefocus.SetGUIFocus(questInfoObject.popupButtons[0].gameObject);
                }
            }
            else if (controllNumber == XBoxControll.ChangeFocus)
            {
                var itemNum = this.GetItemNum(_gameOrderDictIndex);
                if (itemNum < 0)
                {
                    return false;
                }
                QuestJournalItemViewModel itemViewModel = QuestJournal.ItemCollection[itemNum];
                var questInfoObject = _gameobjectQuestInfos[itemViewModel.InfoCollection.Count - 1];
                GUIRefocus.SetGUIFocus(questInfoObject.popupButtons[0].gameObject);
            }
            else if (controllNumber == XBoxControll.Cancel)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps a quest game order, which is a key of UnlockedItemNumDict, to its enumeration
        /// position and then shows that page.
        /// </summary>
        public override void CurrentQuestGameOrderChanged(int questGameOrder)
        //------------------------------------------------------------------------------------------
        {
            base.CurrentQuestGameOrderChanged(questGameOrder);

            // Does nothing until uFrame binding has finished or while no item is unlocked.
            if (QuestJournal.IsUFrameBindingFinished == false || QuestJournal.UnlockedItemNumDict.Count == 0)
                return;

            Debug.Log("CurrentQuestGameOrder : " + questGameOrder);

            _maxPage = QuestJournal.UnlockedItemNumDict.Count;

            // Linear scan over the keys. For example, if the keys enumerate as 3, 7, 12 and
            // questGameOrder is 7, the position becomes 1. When no key matches, the previous
            // position stays.
            for(int ii = 0; ii < QuestJournal.UnlockedItemNumDict.Count; ii++)
            {
                if(QuestJournal.UnlockedItemNumDict.Keys.ElementAt(ii) == questGameOrder)
                {
                    Debug.LogFormat(" index : {0}, curGameOrder : {1}", ii, questGameOrder);
                    _gameOrderDictIndex = ii;
                }
            }

            // Converts the position into an item number, so the value at position 1 in the example
            // becomes the current item.
            _currentItemNum = GetItemNum(_gameOrderDictIndex);

            ChangePage(_currentItemNum);
            
        }
        
        public override void ExecuteUnlockQuestJournalItemInfo(UnlockQuestJournalItemInfoCommand command)
        //------------------------------------------------------------------------------------------
        {
            base.ExecuteUnlockQuestJournalItemInfo(command);
        }


        /// <summary>
        /// Reads the "EventName" quest field of the item at _currentItemNum and writes it into the
        /// header title.
        /// </summary>
        private void Localize()
        {
            var itemViewModel = QuestJournal.ItemCollection[_currentItemNum];

            _questTitle.text = DialogueLua.GetLocalizedQuestField(itemViewModel.QuestName, "EventName").AsString;
        }

        /// <summary>
        /// Converts a dictionary position into an ItemCollection index, returning -1 when the
        /// dictionary is empty or the position is out of range. ElementAt walks Values in the same
        /// enumeration order that page turning uses.
        /// </summary>
        private int GetItemNum(int dictIndex)
        //------------------------------------------------------------------------------------------
        {
            if (QuestJournal.UnlockedItemNumDict.Count == 0 ||
                dictIndex < 0 || dictIndex >= QuestJournal.UnlockedItemNumDict.Count)
            {
                return -1;
            }    


            return QuestJournal.UnlockedItemNumDict.Values.ElementAt(dictIndex);
        }

        /// <summary>
        /// Shows the item at the given ItemCollection index. It ignores out-of-range or locked
        /// items, resynchronizes _gameOrderDictIndex from the item's position among the dictionary
        /// values, writes the page text, hides every group, fills the group that matches the info
        /// count, and activates only that group.
        /// </summary>
        private void ChangePage(int currentItemNum)
        //------------------------------------------------------------------------------------------
        {
            Debug.Log(" currentItem(int) : " + currentItemNum);

            if (currentItemNum < 0 || currentItemNum == -1 ||
                currentItemNum >= QuestJournal.ItemCollection.Count)
            {
                return;
            }

            // Quest journal is not unlocked yet.
            if (QuestJournal.ItemCollection[currentItemNum].IsUnlocked == false)
            {
                return;
            }

            // Keeps the paging position consistent when the page was chosen by item number, as
            // OpenWithQuestMainName and OnActive do.
            var index = QuestJournal.UnlockedItemNumDict.Values.ToList().FindIndex(a => { return a == currentItemNum; });
            _gameOrderDictIndex = index;

            // Position 2 with _maxPage 4 displays "3/4".
            _pageText.text = string.Format("{0}/{1}", index + 1, _maxPage);

            // Inactive all quest infomations
            for (var ii = 0; ii < MAX_QUESTITEM_COUNT; ii++)
            {
                _questInfoGOsList[ii].SetActive(false);
            }

            var jItemViewModel = QuestJournal.ItemCollection[currentItemNum];
            
            // Apply quest journal title accroding to item unlock,
            // not by orderNum
            _questTitle.text = DialogueLua.GetLocalizedQuestField(jItemViewModel.QuestName, "EventName").AsString;


            // Fill quest informations
            for (var ii = 0; ii < jItemViewModel.InfoCollection.Count; ++ii)
            {
                // A locked slot hides both its image and its notice. An unlocked slot loads its
                // sprite and keeps the notice visible until the info is verified.
                if (jItemViewModel.InfoCollection[ii].IsUnlocked == false)
                {
                    _gameobjectQuestInfos[jItemViewModel.InfoCollection.Count - 1].images[ii].enabled = false;
                    _gameobjectQuestInfos[jItemViewModel.InfoCollection.Count - 1].notices[ii].SetActive(false);
                }
                else
                {
                    _gameobjectQuestInfos[jItemViewModel.InfoCollection.Count - 1].images[ii].enabled = true;
                    _gameobjectQuestInfos[jItemViewModel.InfoCollection.Count - 1].images[ii].sprite =
                        ResourceManager.GetSpriteByGDEKey(jItemViewModel.InfoCollection[ii].SpriteGDEKey, ResourceManager.CacheLifeTime.None);
                    _gameobjectQuestInfos[jItemViewModel.InfoCollection.Count - 1].notices[ii].SetActive(!jItemViewModel.InfoCollection[ii].IsVerified);
                }
            }

            // Active 
            _questInfoGOsList[jItemViewModel.InfoCollection.Count - 1].SetActive(true);

        }

        /// <summary>
        /// Opens the detail popup for slot index on the current page, which is resolved from
        /// _gameOrderDictIndex.
        /// </summary>
        public void ShowQuestPopup(int index)
        //------------------------------------------------------------------------------------------
        {
            var itemNum = this.GetItemNum(_gameOrderDictIndex);
            QuestJournalItemViewModel itemViewModel = QuestJournal.ItemCollection[itemNum];

            // A slot index beyond this item's info count is ignored.
            if (index >= itemViewModel.InfoCollection.Count)
            {
                return;
            }

            // A locked info shows a localized warning modal instead of the popup.
            if (itemViewModel.InfoCollection[index].IsUnlocked == false)
            {
                this.Publish(new ShowModalPopupCommand()
                { Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuestJournal_Warning_Header),
                    Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuestJournal_Warning_Description),
                Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Confirm)});
                return;
            }

            // Clears the notice on the board, marks the view model verified and persists the flag,
            // so the notice stays off after the next ChangePage or load.
            _gameobjectQuestInfos[itemViewModel.InfoCollection.Count - 1].notices[index].SetActive(false);
            itemViewModel.InfoCollection[index].IsVerified = true;


            SaveQuestJournalInfoVerified(itemViewModel.QuestName, itemViewModel.InfoCollection[index].OrderNum);

            _itemInfoPopupTitleText.text = ResourceManager.GetLocalizedText(itemViewModel.InfoCollection[index].LocalizedTitleGDEKey);
            _itemInfoPopupDescriptionText.text = ResourceManager.GetLocalizedText(itemViewModel.InfoCollection[index].LocalizedDescriptionGDEKey);
            _itemInfoPopupImage.sprite = ResourceManager.GetSpriteByGDEKey(itemViewModel.InfoCollection[index].SpriteGDEKey, ResourceManager.CacheLifeTime.Temp);
            _itemInfoPopup.SetActive(true);

            // Remembers the current focus and moves focus to the close button so that controller
            // input lands inside the popup.
            _oldFocusGO = GUIRefocus.GetGUIFocus();
            GUIRefocus.SetGUIFocus(_itemInfoPopupCloseButton.gameObject);

            // Pushes a UI depth entry whose handler is OnClosePopupClicked. The Pop published
            // there balances it.
            this.Publish<UIDepthChangedEvent>(new UIDepthChangedEvent(UIDepthChangeType.Push, OnClosePopupClicked));
        }

        /// <summary>
        /// Sets the flag first so that OnActive keeps the page chosen here, then publishes
        /// OpenJournalUICommand and shows this view.
        /// </summary>
        private void OpenWithQuestMainName(string questMainName)
        //------------------------------------------------------------------------------------------
        {
            Debug.LogFormat("OpenWithQuestMainName : {0}", questMainName);

            _shouldOpenWithQuestName = true;

            // Exact, case-sensitive match on the quest main name. An unknown name logs an error
            // and returns before anything is shown.
            var journalItemViewModel = QuestJournal.ItemCollection.FirstOrDefault(item => string.Equals(questMainName, item.QuestName));
            if (journalItemViewModel == null)
            {
                Debug.LogErrorFormat("{0} is not exist in QuestJournal. Not unlocked yet or wrong Quest Main Name.", questMainName);
                return;
            }

            // Quest Journal item is unlocked and it's item already in UI page list
            if (QuestJournal.UnlockedItemNumDict.ContainsValue(journalItemViewModel.ItemNum) == true)
            {
                ChangePage(QuestJournal.ItemCollection.AsEnumerable()
                    .ToList().
                    FindIndex(item => { return string.Equals(questMainName, item.QuestName); }));
            }
            else
            {
                ChangePage(GetItemNum(_gameOrderDictIndex));
            }

            this.Publish<OpenJournalUICommand>(new OpenJournalUICommand());

            ExecuteShow();
        }

        /// <summary>
        /// Hides the popup, restores the focus saved by ShowQuestPopup, and pops the UI depth
        /// pushed there.
        /// </summary>
        private void OnClosePopupClicked()
        //------------------------------------------------------------------------------------------
        {
            _itemInfoPopup.SetActive(false);

            GUIRefocus.SetGUIFocus(_oldFocusGO);

            _oldFocusGO = null;

            this.Publish<UIDepthChangedEvent>(new UIDepthChangedEvent(UIDepthChangeType.Pop, null));
        }

        /// <summary>
        /// Wraps to the last page. With 3 unlocked items, position 0 becomes -1 and then 2. With
        /// none unlocked, GetItemNum returns -1 and ChangePage draws nothing.
        /// </summary>
        private void PrevPage()
        //------------------------------------------------------------------------------------------
        {
            _gameOrderDictIndex--;

            if (_gameOrderDictIndex < 0)
            {
                _gameOrderDictIndex = QuestJournal.UnlockedItemNumDict.Count - 1;
            }

            ChangePage(this.GetItemNum(_gameOrderDictIndex));
        }

        /// <summary>
        /// Wraps to the first page. With 3 unlocked items, position 2 becomes 3 and then 0.
        /// </summary>
        private void NextPage()
        //------------------------------------------------------------------------------------------
        {
            _gameOrderDictIndex++;

            if (_gameOrderDictIndex >= QuestJournal.UnlockedItemNumDict.Count)
            {
                _gameOrderDictIndex = 0;
            }

            ChangePage(this.GetItemNum(_gameOrderDictIndex));
        }

        /// <summary>
        /// Reads the Lua quest field as a string, converts it into a list of flags, sets the entry
        /// at orderNum, converts the list back to a string and stores it. orderNum therefore
        /// indexes into that stored list.
        /// </summary>
        private void SaveQuestJournalInfoVerified(string questName, int orderNum)
        //------------------------------------------------------------------------------------------
        {
            var before = DialogueLua.GetQuestField(questName, "QuestJournalInfoItemVerifiedList").AsString;

            Debug.LogFormat("Before Save : {0}", before);

            {
                var temp = before.StringToListBoolean();
                temp[orderNum] = true;
                before = temp.ListBooleanToString();
            }

            Debug.LogFormat("After Save : {0}", before);
            DialogueLua.SetQuestField(questName, "QuestJournalInfoItemVerifiedList", before);
        }

        protected override void OnLoadGDEData(LoadGDEDataCommand command)
        {
            base.OnLoadGDEData(command);

            // It has to occur when all gde data has finished loading.
            QuestJournal.ExecuteLoadQuestJournalItems();
        }

        /// <summary>
        /// After a reset, hides every board group and shows the localized empty-journal title.
        /// </summary>
        protected override void OnResetGameDataCompletedEvent(ResetGameDataEvent data)
        {
            base.OnResetGameDataCompletedEvent(data);

            for (var ii = 0; ii < _questInfoGOsList.Count; ii++)
            {
                _questInfoGOsList[ii].SetActive(false);
            }

            _questTitle.text = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuestJournal_Empty_Title);
        }

        /// <summary>
        /// Restores the saved journal state into the view model first, so that the arrow visibility
        /// below uses the restored unlocked count. The arrows appear only when more than one item
        /// is unlocked.
        /// </summary>
        protected override void OnLoadGameDataCompletedEvent()
        {
            base.OnLoadGameDataCompletedEvent();

            QuestJournal.ExecuteSetQuestJournalItemSaveData();

            _pageToLeftButton.gameObject.SetActive(QuestJournal.UnlockedItemNumDict.Count > 1);
            _pageToRightButton.gameObject.SetActive(QuestJournal.UnlockedItemNumDict.Count > 1);
        }

        /// <summary>
        /// Unlocks the journal item whose quest name equals the ended conversation's main name,
        /// registers its page, and unlocks the info whose StoneNum equals the entry number. The
        /// board itself is not redrawn here; the new _currentItemNum is shown by the next
        /// ChangePage, for example from OnActive.
        /// </summary>
        protected override void OnQuestEndEvent(ConversationEvent data)
        {
            base.OnQuestEndEvent(data);
            
            var questInfo = QuestJournal.ItemCollection
                .FirstOrDefault(item => string.Equals(item.QuestName, data.ConversationInfo.EventDetailInfo.MainName));

            if (questInfo == null)
            {
                return;
            }

            // Item entry unlock
            questInfo.IsUnlocked = true;

            // The quest's "QuestGameOrder" Lua field, read as an integer, becomes the dictionary
            // key that maps to this item number.
            var result = DialogueLua.GetQuestField(data.ConversationInfo.EventDetailInfo.MainName, "QuestGameOrder");
            int gameOrder = result.AsInt;
            try {
            // A game order that is already registered throws ArgumentException, which is caught
            // and logged, so the earlier mapping stays and the page count is unchanged.
            QuestJournal.UnlockedItemNumDict.Add(gameOrder, questInfo.ItemNum);
            }catch(System.ArgumentException)
            {
                Debug.Log("key already in dictionary.");
            }

            _maxPage = QuestJournal.UnlockedItemNumDict.Count;
            _currentItemNum = questInfo.ItemNum;

            _pageToLeftButton.gameObject.SetActive(QuestJournal.UnlockedItemNumDict.Count > 1 ? true : false);
            _pageToRightButton.gameObject.SetActive(QuestJournal.UnlockedItemNumDict.Count > 1 ? true : false);

            // Item entry info unlock
            var questInfoItem = questInfo.InfoCollection.FirstOrDefault(a => a.StoneNum == data.ConversationInfo.EventDetailInfo.EntryNum);

            if (questInfoItem == null)
                return;

            questInfoItem.IsUnlocked = true;

            Debug.LogFormat("Unlocked Quest Journal InfoItem Name : {0}, Stone_Order : {1}_{2}", questInfoItem.Title, questInfoItem.StoneNum, questInfoItem.OrderNum);
            
        }

        /// <summary>
        /// Moves _currentItemNum to the time-shift target only when that item is already an
        /// unlocked page. _gameOrderDictIndex is resynchronized later by ChangePage.
        /// </summary>
        private void OnTimeShiftEvent(TimeShiftEvent data)
        {
            var questJournalItem = QuestJournal.ItemCollection
                .FirstOrDefault(item => string.Equals(data.TargetQuestMainName, item.QuestName));

            if (questJournalItem == null)
            {
                Debug.LogWarningFormat("{0} is not exist in QuestJournal. Make sure this is correct case", data.TargetQuestMainName);
                return;
            }

            // Quest Journal can not exist because of time shift.
            if (QuestJournal.UnlockedItemNumDict.ContainsValue(questJournalItem.ItemNum) == false)
            {
                return;
            }

            _currentItemNum = questJournalItem.ItemNum;

            Debug.LogFormat("OnTimeShift TargetQuestMainName : {0}, ItemNum : {1}, GameOrder : {2} ",
                data.TargetQuestMainName, _currentItemNum, QuestJournal.UnlockedItemNumDict.FirstOrDefault(a => a.Value == questJournalItem.ItemNum));
        }

    }

}
