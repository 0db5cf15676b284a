/*
 * A runtime debug panel that reads and edits Dialogue System Lua state: the level, the chapter,
 * the player character, one selected character, one selected event, and a Game Data Editor ending
 * count. Bind connects the buttons, toggles and inputs to handlers, Initialize caches the label
 * components, and OnActive fills the controls by reading Lua. The labels also serve as state: the
 * text of _textChar and _textEvent is used as the actor key and quest key by later reads and
 * writes, so those labels must be set before the dependent Set methods run. Edits go back through
 * DialogueLua setters or through Lua functions run as strings, and many handlers then publish an
 * event or command so other systems can react.
 */
using System ;
 using System.Collections.Generic ;
 using System.Linq ;
 using GameDataEditor;
 using PixelCrushers.DialogueSystem;
 using TMPro;
 using uFrame.IOC;
 using uFrame.MVVM.Bindings;
 using UnityEngine;
 using UnityEngine.UI;

namespace Welravia
{
    public class DialogueDebugUIView : DialogueDebugUIViewBase
    {
        /// <summary>
        /// The characters the character panel cycles through, in declaration order. The left and
        /// right buttons convert the label text to this enum's index and wrap at both ends, so
        /// Jekyll goes left to Lanyon and Lanyon goes right to Jekyll.
        /// </summary>
        private enum DebugableCharacter
        {
            Jekyll,
            Utterson,
            Hyde,
            Lanyon,
        }

        /// <summary>
        /// The states an event or event entry can be stepped through. Their order sets the cycling
        /// order, and their names are passed to QuestLog.StringToState, so each name must be a
        /// quest state string the Dialogue System accepts. With two names, the left and right
        /// buttons simply alternate between them.
        /// </summary>
        public enum EventState
        {
            unassigned,
            success,
        }

        [Inject("GameManager")] public GameManagerViewModel gameManager;
        [SerializeField] public Transform pnlLevel = null;
        [SerializeField] public Transform pnlChapter = null;
        [SerializeField] public Button btnLeftChapter = null;
        [SerializeField] public Button btnRightChapter = null;
        [SerializeField] public Transform pnlMChar = null;
        [SerializeField] public Button btnLeftMChar = null;
        [SerializeField] public Button btnRightMChar = null;
        [SerializeField] public Transform pnlChar = null;
        [SerializeField] public Button btnLeftChar = null;
        [SerializeField] public Button btnRightChar = null;
        [SerializeField] public Transform pnlStatus = null;
        [SerializeField] public InputField inputStatus = null;
        [SerializeField] public Transform pnlIsPlayer = null;
        [SerializeField] public Toggle toggleIsPlayer = null;
        [SerializeField] public Transform pnlIsUnlocked = null;
        [SerializeField] public Toggle toggleIsUnlocked = null;
        [SerializeField] public Transform pnlItemContainer = null;
        /// <summary>
        /// One toggle per item slot, indexed like the Item_0 to Item_4 actor fields. SetItem reads
        /// slots 0 to 4, so this array needs at least five entries, matching the children of
        /// pnlItemContainer.
        /// </summary>
        [SerializeField] public Toggle[] toggleItemContainer = null;

        private TextMeshProUGUI _textLevel = null;
        private TextMeshProUGUI _textChapter = null;
        private TextMeshProUGUI _textMChar = null;
        private TextMeshProUGUI _textChar = null;
        private TextMeshProUGUI _textStatus = null;
        private TextMeshProUGUI _textItem = null;

        [SerializeField] public Toggle toggleQuest;
        [SerializeField] public Toggle toggleDirection;
        [SerializeField] public Toggle toggleLevelChange;
        [SerializeField] public Toggle toggleMinigame;
        [SerializeField] public InputField inputEvent;
        [SerializeField] public Transform pnlEventInfo = null;
        [SerializeField] public Button btnLeftEventState = null;
        [SerializeField] public Button btnRightEventState = null;
        [SerializeField] public Transform pnlEventEntryContainer = null;
        /// <summary>
        /// One left and right pair per event entry row. Array index i controls entry i + 1, because
        /// quest entries in the Dialogue System are numbered from 1.
        /// </summary>
        [SerializeField] public LeftRightButton[] btnEventEntryStateContainer = null;

        private TextMeshProUGUI _textEvent = null;
        private TextMeshProUGUI _textEventState = null;

        /// <summary>
        /// The last raw text typed into the event input, without a type prefix. It is kept so that
        /// switching the event-type toggles can rebuild the quest name with the new prefix without
        /// retyping the number.
        /// </summary>
        private string _curEventNum;

        [SerializeField] public Transform pnlIsEventUnlocked = null;
        [SerializeField] public Toggle toggleIsEventUnlocked = null;
        [SerializeField] public Transform pnlIsIAPEvent = null;
        [SerializeField] public Toggle toggleIsIAPEvent = null;
        [SerializeField] public Toggle toggleIsWorldGroupUnlocked = null;

        [SerializeField] public InputField inputEndingCount;

        /// <summary>
        /// The registration order here does not matter, because every handler reads the current
        /// label text when it fires and not when it is bound.
        /// </summary>
        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(btnLeftChapter, OnLeftChapterBtnClicked);
            this.BindButtonToHandler(btnRightChapter, OnRightChapterBtnClicked);

            this.BindButtonToHandler(btnLeftMChar, OnLeftMCharBtnClicked);
            this.BindButtonToHandler(btnRightMChar, OnRightMCharBtnClicked);

            this.BindButtonToHandler(btnLeftChar, OnLeftCharBtnClicked);
            this.BindButtonToHandler(btnRightChar, OnRightCharBtnClicked);

            inputStatus.onEndEdit.AddListener(OnInputStatusEndEdit);

            this.BindToggleToHandler(toggleIsPlayer, OnIsPlayerToggleSelected);
            this.BindToggleToHandler(toggleIsUnlocked, OnIsUnlockedToggleSelected);

            for (int i = 0; i < toggleItemContainer.Length; ++i)
            {
                // C# for-loop variables are shared across iterations, so each lambda captures its
                // own copy; otherwise every toggle would report the final index,
                // toggleItemContainer.Length.
                int tmpIndex = i;
                this.BindToggleToHandler(toggleItemContainer[i], value => { OnItemToggleClick(tmpIndex, value); });
            }


            this.BindToggleToHandler(toggleQuest, OnToggleQuestSelected);
            this.BindToggleToHandler(toggleDirection, OnToggleDirectionSelected);
            this.BindToggleToHandler(toggleLevelChange, OnToggleLevelChangeSelected);
            this.BindToggleToHandler(toggleMinigame, OnToggleMinigameSelected);
            inputEvent.onEndEdit.AddListener(OnInputEventEndEdit);
            this.BindButtonToHandler(btnLeftEventState, OnLeftEventStateBtnClick);
            this.BindButtonToHandler(btnRightEventState, OnRightEventStateBtnClick);

            // Same per-iteration copy as above: row i's buttons must pass i, and the handlers add
            // 1 to get the 1-based entry number.
            for (int i = 0; i < btnEventEntryStateContainer.Length; ++i)
            {
                int tempIndex = i;
                this.BindButtonToHandler(btnEventEntryStateContainer[i].btnLeft,
                    () => { OnLeftEventEntryStateBtnClick(tempIndex); });
                this.BindButtonToHandler(btnEventEntryStateContainer[i].btnRight,
                    () => { OnRightEventEntryStateBtnClick(tempIndex); });
            }

            this.BindToggleToHandler(toggleIsEventUnlocked, OnIsEventUnlockedToggleSelected);
            this.BindToggleToHandler(toggleIsIAPEvent, OnIsIAPEventToggleSelected);
            this.BindToggleToHandler(toggleIsWorldGroupUnlocked, OnIsWorldGroupLockedToggleClick);

            inputEndingCount.onEndEdit.AddListener(OnInputEndingCountEdit);
        }

        /// <summary>
        /// Finds each label by its child name under its panel. If the hierarchy is renamed, Find
        /// returns null and GetComponent then fails, so these child names and the panel fields must
        /// stay in step.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            _textLevel = pnlLevel.Find("TextLevel").GetComponent<TextMeshProUGUI>();
            _textChapter = pnlChapter.Find("TextChapter").GetComponent<TextMeshProUGUI>();
            _textMChar = pnlMChar.Find("TextMChar").GetComponent<TextMeshProUGUI>();
            _textChar = pnlChar.Find("TextChar").GetComponent<TextMeshProUGUI>();

            _textEvent = pnlEventInfo.Find("TextEvent").GetComponent<TextMeshProUGUI>();
            _textEventState = pnlEventInfo.Find("TextEventState").GetComponent<TextMeshProUGUI>();
        }

        protected override void OnActive()
        {
            SetDialogueDebugUIData();
        }

        /// <summary>
        /// SetChar runs before SetStatus, SetIsPlayer, SetIsUnlocked and SetItem because all of
        /// those use _textChar.text as the actor name. The event-related setters use whatever
        /// _textEvent currently shows, which is the last event chosen through the event input.
        /// </summary>
        private void SetDialogueDebugUIData()
        {
            Debug.Log("[DebugUI - SetDialogueDebugUIData]");
            SetLevel();
            SetChapter();
            SetMChar();
            SetChar();
            SetStatus();
            SetIsPlayer();
            SetIsUnlocked();
            SetItem();
            SetQuestEntry();
            SetIsEventUnlocked();
            SetIsIAPEvent();
            SetEndingCount();
        }

        private void SetLevel()
        {
            _textLevel.text = DialogueLua.GetVariable("CurLevelName").AsString;
        }

        private void SetChapter()
        {
            _textChapter.text = DialogueLua.GetVariable("Chapter").AsString;
        }

        private void SetMChar()
        {
            _textMChar.text = DialogueLua.GetActorField("Player", "CharacterType").AsString;
        }

        private void SetChar()
        {
            // Each refresh resets the selected character to Utterson, regardless of which
            // character was chosen before the panel was reopened.
            _textChar.text = FellowName.Utterson.ToString();
        }

        private void SetStatus()
        {
            // Status fields are stored as Status_<n>, the form that OnInputStatusEndEdit writes.
            // The input shows only the segment after the first underscore, so Status_3 appears as
            // 3.
            inputStatus.text = DialogueLua.GetActorField(_textChar.text, "Status").AsString.Split('_')[1];
        }

        private void SetIsPlayer()
        {
            toggleIsPlayer.SetValue(DialogueLua.GetActorField(_textChar.text, "IsPlayer").AsBool);
        }

        private void SetIsUnlocked()
        {
            toggleIsUnlocked.SetValue(DialogueLua.GetActorField(_textChar.text, "IsUnlocked").AsBool);
        }

        /// <summary>
        /// Shows only the item slots that the selected actor defines in the master database. For
        /// each slot that exists, the toggle is set from the actor's live Lua value; slots the
        /// actor lacks are hidden rather than shown as off.
        /// </summary>
        private void SetItem()
        {
            Debug.Log("[DebugUI - SetItem]");
            // Always checks exactly five slots, Item_0 to Item_4. Both pnlItemContainer and
            // toggleItemContainer must therefore have at least five elements.
            for (int i = 0; i < 5; ++i)
            {
                Debug.Log("index : " + i);
                Transform pnl = pnlItemContainer.GetChild(i);

                if (DialogueManager.MasterDatabase.GetActor(_textChar.text).IsFieldAssigned($"Item_{i}"))
                {
                    Debug.Log("true");
                    pnl.gameObject.SetActive(true);
                    toggleItemContainer[i].SetValue(DialogueLua.GetActorField(_textChar.text, $"Item_{i}").AsBool);
                }
                else
                {
                    Debug.Log("false");
                    pnl.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Shows one row per existing entry of the current quest, up to ten rows, and hides the
        /// rest. Entry numbers are 1-based, so entry i uses child i - 1 of the container.
        /// </summary>
        private void SetQuestEntry()
        {
            Debug.Log("textEvent : " + _textEvent.text);
            int questEntryCount = QuestLog.GetQuestEntryCount(_textEvent.text);
            Debug.Log("questEntryCount : " + questEntryCount);

            for (int i = 1; i <= 10; ++i)
            {
                Transform pnl = pnlEventEntryContainer.GetChild(i - 1);

                if (i <= questEntryCount)
                {
                    pnl.gameObject.SetActive(true);
                    pnl.Find("TextEventEntryState").GetComponent<TextMeshProUGUI>().text =
                        DialogueLua.GetQuestField(_textEvent.text, $"Entry_{i}_State").AsString;
                }
                else
                {
                    pnl.gameObject.SetActive(false);
                }
            }

            // With no entries, for example an empty or unknown quest name, the overall state label
            // and the state buttons are left unchanged.
            if (questEntryCount != 0)
            {
                RefreshEventState();
            }
        }

        private void SetIsEventUnlocked()
        {
            toggleIsEventUnlocked.SetValue(DialogueLua.GetQuestField(_textEvent.text, "IsEventUnlocked").AsBool);
        }

        private void SetIsIAPEvent()
        {
            toggleIsIAPEvent.SetValue(DialogueLua.GetQuestField(_textEvent.text, "IsIAPEvent").AsBool);
        }

        /// <summary>
        /// A new wrapper is created for the fixed save-data key on each call, and the count is read
        /// from it each time the panel refreshes.
        /// </summary>
        private void SetEndingCount()
        {
            GDEGame_SaveDataData item =
                new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData);

            inputEndingCount.text = item.endingCount.ToString();
        }

        /// <summary>
        /// Steps the chapter down within the range 0 to 5. For example, 3 becomes 2, and 0 wraps to
        /// 5. The label must hold an integer, because int.Parse throws otherwise.
        /// </summary>
        private void OnLeftChapterBtnClicked()
        {
            Debug.Log("OnLeftChapterBtnClick");

            int chapter = int.Parse(_textChapter.text);
            chapter--;
            if (chapter < 0)
            {
                chapter = 5;
            }

            Debug.Log("changed chapter : " + chapter);

            _textChapter.text = chapter.ToString();
            // The Chapter variable is stored as the label's string, not as a number.
            // IsChapterChanged is raised on every step, including a wrap.
            DialogueLua.SetVariable("Chapter", _textChapter.text);
            DialogueLua.SetVariable("IsChapterChanged", true);

            this.Publish(new EventConditionDataChangedFromDebugEvent
            {
                EventConditionType = EventConditionType.Chapter
            });
        }
        
        /// <summary>
        /// Steps the chapter up within the range 0 to 5, so 5 wraps to 0. Apart from the direction,
        /// this matches OnLeftChapterBtnClicked.
        /// </summary>
        private void OnRightChapterBtnClicked()
        {
            Debug.Log("OnRightChapterBtnClick");

            int chapter = int.Parse(_textChapter.text);
            chapter++;
            if (chapter > 5)
            {
                chapter = 0;
            }

            Debug.Log("changed Chapter : " + chapter);

            _textChapter.text = chapter.ToString();
            DialogueLua.SetVariable("Chapter", _textChapter.text);
            DialogueLua.SetVariable("IsChapterChanged", true);
            
            this.Publish(new EventConditionDataChangedFromDebugEvent
            {
                EventConditionType = EventConditionType.Chapter
            });
        }

        /// <summary>
        /// Moves the player character type one FellowName down. An index that reaches 0 or below
        /// wraps to the last name, so the enum's first name is never selected from here. The actor
        /// field is written first, and then a command carries the same value as an enum.
        /// </summary>
        private void OnLeftMCharBtnClicked()
        {
            int index = (int) MMTools.ConvertStringToEnum<FellowName>(_textMChar.text);

            index--;
            if (index <= 0)
                index = Enum.GetNames(typeof(FellowName)).Length - 1;

            _textMChar.text = Enum.GetNames(typeof(FellowName))[index];

            DialogueLua.SetActorField("Player", "CharacterType", _textMChar.text);
            this.Publish(new SetPlayerCharacterTypeCommand
            {
                CharacterType = MMTools.ConvertStringToEnum<FellowName>(_textMChar.text)
            });
        }

        /// <summary>
        /// Moves the player character type one FellowName up. Past the last name it wraps to index
        /// 1, matching the left button in also skipping index 0.
        /// </summary>
        private void OnRightMCharBtnClicked()
        {
            int index = (int) MMTools.ConvertStringToEnum<FellowName>(_textMChar.text);

            index++;
            if (index >= Enum.GetNames(typeof(FellowName)).Length)
                index = 1;

            _textMChar.text = Enum.GetNames(typeof(FellowName))[index];

            DialogueLua.SetActorField("Player", "CharacterType", _textMChar.text);
            this.Publish(new SetPlayerCharacterTypeCommand
            {
                CharacterType = MMTools.ConvertStringToEnum<FellowName>(_textMChar.text)
            });
        }

        /// <summary>
        /// Moves the selected character one DebugableCharacter back, wrapping from index 0 to the
        /// last. Only the per-character controls are reloaded for the new actor; the event controls
        /// do not depend on the character.
        /// </summary>
        private void OnLeftCharBtnClicked()
        {
            Debug.Log("OnLeftCharBtnClick");
            int index = (int) MMTools.ConvertStringToEnum<DebugableCharacter>(_textChar.text);

            index--;
            if (index < 0)
                index = Enum.GetNames(typeof(DebugableCharacter)).Length - 1;

            _textChar.text = Enum.GetNames(typeof(DebugableCharacter))[index];
            Debug.Log("_textChar.text : " + _textChar.text);
            SetStatus();
            SetItem();
            SetIsPlayer();
            SetIsUnlocked();
        }

        /// <summary>
        /// Moves the selected character one DebugableCharacter forward, wrapping from the last back
        /// to 0, and reloads the same per-character controls as the left button.
        /// </summary>
        private void OnRightCharBtnClicked()
        {
            Debug.Log("OnRightCharBtnClick");
            int index = (int) MMTools.ConvertStringToEnum<DebugableCharacter>(_textChar.text);

            index++;
            if (index >= Enum.GetNames(typeof(DebugableCharacter)).Length)
                index = 0;

            _textChar.text = Enum.GetNames(typeof(DebugableCharacter))[index];
            Debug.Log("_textChar.text : " + _textChar.text);
            SetStatus();
            SetItem();
            SetIsPlayer();
            SetIsUnlocked();
        }

        /// <summary>
        /// Clamps the typed number to the ObjectStatus index range, from 0 to the count minus 1.
        /// For example, if ObjectStatus had four names, 9 would become 3 and -2 would become 0.
        /// Non-numeric text makes int.Parse throw, and then nothing below runs.
        /// </summary>
        private void OnInputStatusEndEdit(string statusNum)
        {
            Debug.Log("OnInputStatusEndEdit:" + statusNum);

            int maxCount = Enum.GetNames(typeof(ObjectStatus)).Length - 1;
            int statusNumToInt = int.Parse(statusNum);

            if (statusNumToInt > maxCount)
                statusNumToInt = maxCount;
            else if (statusNumToInt < 0)
                statusNumToInt = 0;

            string statusName = $"Status_{statusNumToInt}";
            // Every argument is wrapped in double quotes so Lua receives string literals, for
            // example return SetObjStatus("Character", "Utterson", "Status_3"). The field is
            // changed by the Lua function rather than written directly.
            string luaExpression = string.Format(@"return SetObjStatus({0}, {1}, {2})",
                "\"" + ObjectType.Character.ToString() + "\"",
                "\"" + _textChar.text + "\"",
                "\"" + statusName + "\"");

            Lua.Run(luaExpression);
            
            this.Publish(new EventConditionDataChangedFromDebugEvent
            {
                EventConditionType = EventConditionType.Status
            });
        }


        private void OnIsPlayerToggleSelected(bool value)
        {
            Debug.Log("[OnIsPlayerToggleClick] " + value.ToString().ToLower());
            toggleIsPlayer.isOn = value;

            // The bool is lowercased because Lua literals are true and false; C#'s True would be
            // read as an undefined Lua name.
            string luaExpression = string.Format(@"return SetFellow({0}, {1})",
                "\"" + _textChar.text + "\"",
                value.ToString().ToLower());

            Debug.Log("luaExpression : " + luaExpression);
            Lua.Run(luaExpression);
            
            this.Publish(new EventConditionDataChangedFromDebugEvent
            {
                EventConditionType = EventConditionType.IsPlayer
            });
        }

        private void OnIsUnlockedToggleSelected(bool value)
        {
            Debug.Log("[OnIsUnlockedToggleClick] " + value.ToString().ToLower());
            toggleIsUnlocked.isOn = value;

            // Built the same way as the SetFellow call, for example return
            // SetCharacterUnlocked("Hyde", true), and then an unlock condition change is
            // announced.
            string luaExpression = string.Format(@"return SetCharacterUnlocked({0}, {1})",
                "\"" + _textChar.text + "\"",
                value.ToString().ToLower());

            Debug.Log("luaExpression : " + luaExpression);
            Lua.Run(luaExpression);

            this.Publish(new EventConditionDataChangedFromDebugEvent
            {
                EventConditionType = EventConditionType.CharacterUnlock
            });
        }

        /// <summary>
        /// Writes the equip state twice: through the Lua SetEquip function with the slot index and
        /// lowercase bool, and directly into the actor's Item_&lt;index&gt; field, which SetItem
        /// reads back.
        /// </summary>
        private void OnItemToggleClick(int index, bool value)
        {
            Debug.Log("[OnItemToggleClick]");
            Debug.LogFormat("Index : {0}, Value : {1}", index, value.ToString().ToLower());
            toggleItemContainer[index].isOn = value;

            string luaExpression = string.Format(@"return SetEquip({0}, {1}, {2})",
                "\"" + _textChar.text + "\"", index, value.ToString().ToLower());

            Lua.Run(luaExpression);
            DialogueLua.SetActorField(_textChar.text, $"Item_{index}", value);
        }

        /// <summary>
        /// Each of the four event-type toggles re-runs the event lookup with the stored number, so
        /// the quest name is rebuilt with the prefix that is now active.
        /// </summary>
        private void OnToggleQuestSelected(bool value)
        {
            OnInputEventEndEdit(_curEventNum);
        }

        private void OnToggleDirectionSelected(bool value)
        {
            OnInputEventEndEdit(_curEventNum);
        }

        private void OnToggleLevelChangeSelected(bool value)
        {
            OnInputEventEndEdit(_curEventNum);
        }

        private void OnToggleMinigameSelected(bool value)
        {
            OnInputEventEndEdit(_curEventNum);
        }

        /// <summary>
        /// Prefixes the number with the first event-type toggle that is on, checked in the order
        /// Quest, Direction, LevelChange, Minigame. For example, 12 with Direction on becomes
        /// Direction_12. If no toggle is on, the previous quest name is kept. A null number adds
        /// nothing, giving just the prefix.
        /// </summary>
        private void OnInputEventEndEdit(string input)
        {
            _curEventNum = input;

            if (toggleQuest.isOn)
            {
                _textEvent.text = "Quest_" + input;
            }
            else if (toggleDirection.isOn)
            {
                _textEvent.text = "Direction_" + input;
            }
            else if (toggleLevelChange.isOn)
            {
                _textEvent.text = "LevelChange_" + input;
            }
            else if (toggleMinigame.isOn)
            {
                _textEvent.text = "Minigame_" + input;
            }

            // The raw Lua State value is shown first. SetQuestEntry may then overwrite it with the
            // simplified label from RefreshEventState when the quest has entries.
            _textEventState.text = DialogueLua.GetQuestField(_textEvent.text, "State").AsString;

            SetQuestEntry();
            SetIsEventUnlocked();
            SetIsIAPEvent();
        }

        /// <summary>
        /// Steps the whole event's state back one EventState and applies it to every entry. It does
        /// nothing when the quest has no State value, for example when the quest name does not
        /// exist.
        /// </summary>
        private void OnLeftEventStateBtnClick()
        {
            var questState = DialogueLua.GetQuestField(_textEvent.text, "State").AsString;

            if (string.IsNullOrEmpty(questState))
                return;

            int questStateToInt = (int) MMTools.ConvertStringToEnum<EventState>(questState);
            questStateToInt--;
            if (questStateToInt < 0)
                questStateToInt = Enum.GetNames(typeof(EventState)).Length - 1;

            SetEventState(questStateToInt);
        }

        /// <summary>
        /// Steps the whole event's state forward one EventState, wrapping to the first name, with
        /// the same empty-state guard as the left button.
        /// </summary>
        private void OnRightEventStateBtnClick()
        {
            var questState = DialogueLua.GetQuestField(_textEvent.text, "State").AsString;

            if (string.IsNullOrEmpty(questState))
                return;

            int questStateToInt = (int) MMTools.ConvertStringToEnum<EventState>(questState);
            questStateToInt++;
            if (questStateToInt >= Enum.GetNames(typeof(EventState)).Length)
                questStateToInt = 0;

            SetEventState(questStateToInt);
        }

        /// <summary>
        /// Applies one state to the event and to all of its entries, from 1 to EntrySize, and
        /// updates each row label, which is found by the path
        /// PnlEntry_&lt;n&gt;/TextEventEntryState. When the event reads back as Success, the
        /// current entry number is moved to the last entry so that SetEventVariable checks the
        /// final entry's state.
        /// </summary>
        private void SetEventState(int eventStateToInt)
        {
            string stateToString = Enum.GetNames(typeof(EventState))[eventStateToInt];
            QuestState questState = QuestLog.StringToState(stateToString);

            EventDetailInfo eventDetailInfo = new EventDetailInfo(_textEvent.text);
            _textEventState.text = questState.ToString();

            for (int num = 1; num <= eventDetailInfo.EntrySize; ++num)
            {
                eventDetailInfo.SetEventEntryState(num, questState, true);
                pnlEventEntryContainer.Find($"PnlEntry_{num}/TextEventEntryState").GetComponent<TextMeshProUGUI>()
                    .text = stateToString;
            }

            if (eventDetailInfo.GetEventState() == QuestState.Success)
            {
                eventDetailInfo.SetEntryNum(eventDetailInfo.EntrySize);
            }

            Debug.Log("TextQuest : " + _textEvent.text);

            SetEventVariable(eventDetailInfo);

            // Only Quest and Direction events have refresh commands. LevelChange and Minigame
            // events change Lua state only.
            if (toggleQuest.isOn)
            {
                this.Publish(new RefreshQuestCommand
                {
                    Argument = eventDetailInfo
                });
            }
            else if (toggleDirection.isOn)
            {
                this.Publish(new RefreshDirectionCommand
                {
                    Argument = eventDetailInfo
                });
            }

            // Debug.isDebugBuild is true in the editor and in development builds, so this
            // condition-change event is published only there.
            if (Debug.isDebugBuild)
            {
                this.Publish(new EventConditionDataChangedFromDebugEvent
                {
                    EventConditionType = EventConditionType.Event,
                    EventDetailInfo = eventDetailInfo
                });
            }
        }

        /// <summary>
        /// Steps a single entry's state back one EventState. The row index is converted to the
        /// 1-based entry number first; for example, row 0 edits Entry_1_State.
        /// </summary>
        private void OnLeftEventEntryStateBtnClick(int index)
        {
            Debug.Log("OnLeftQuestEntryStateBtn : " + index);
            int questEntryStateIndex = index + 1;
            string eventEntryState = DialogueLua.GetQuestField(_textEvent.text, $"Entry_{questEntryStateIndex}_State")
                .AsString;

            int questEntryStateToInt = (int) MMTools.ConvertStringToEnum<EventState>(eventEntryState);
            questEntryStateToInt--;
            if (questEntryStateToInt < 0)
                questEntryStateToInt = Enum.GetNames(typeof(EventState)).Length - 1;

            SetEventEntryState(questEntryStateIndex, questEntryStateToInt);
        }

        /// <summary>
        /// Steps a single entry's state forward one EventState, wrapping to the first name. Row
        /// index i edits entry i + 1.
        /// </summary>
        private void OnRightEventEntryStateBtnClick(int index)
        {
            Debug.Log("OnRightEventEntryStateBtnClick : " + index);
            int eventEntryIndex = index + 1;
            string eventEntryState = DialogueLua.GetQuestField(_textEvent.text, $"Entry_{eventEntryIndex}_State")
                .AsString;
            int eventEntryStateToInt = (int) MMTools.ConvertStringToEnum<EventState>(eventEntryState);
            eventEntryStateToInt++;
            if (eventEntryStateToInt >= Enum.GetNames(typeof(EventState)).Length)
                eventEntryStateToInt = 0;

            SetEventEntryState(eventEntryIndex, eventEntryStateToInt);
        }

        /// <summary>
        /// Sets one entry's state and marks it as the current entry. RefreshEventState must run
        /// before the publish below, because the publish compares the refreshed _textEventState
        /// text with unassigned to decide whether to send the event or null.
        /// </summary>
        private void SetEventEntryState(int entryNum, int eventEntryStateToInt)
        {
            var entryStateToString = Enum.GetNames(typeof(EventState))[eventEntryStateToInt];
            var questState = QuestLog.StringToState(entryStateToString);

            EventDetailInfo eventDetailInfo = new EventDetailInfo(_textEvent.text);

            pnlEventEntryContainer.Find($"PnlEntry_{entryNum}/TextEventEntryState").GetComponent<TextMeshProUGUI>()
                .text = questState.ToString();
            eventDetailInfo.SetEventEntryState(entryNum, questState, true);
            eventDetailInfo.SetEntryNum(entryNum);
            RefreshEventState();

            SetEventVariable(eventDetailInfo);

            Debug.Log("TextEvent : " + _textEvent.text);

            // 퀘스트 또는 방향 이벤트의 경우 UI 갱신(초기화 또는 완료)
            if (toggleQuest.isOn)
            {
                this.Publish(new RefreshQuestCommand
                {
                    Argument = !string.Equals(_textEventState.text, "unassigned") ? eventDetailInfo : null
                });
            }
            else if (toggleDirection.isOn)
            {
                this.Publish(new RefreshDirectionCommand
                {
                    Argument = !string.Equals(_textEventState.text, "unassigned") ? eventDetailInfo : null
                });
            }

            if (Debug.isDebugBuild)
            {
                this.Publish(new EventConditionDataChangedFromDebugEvent
                {
                    EventConditionType = EventConditionType.Event,
                    EventDetailInfo = eventDetailInfo
                });
            }
        }

        /// <summary>
        /// Records the event as the last saved one only when the event is assigned and its current
        /// entry has succeeded. For example, setting entry 2 of an active quest to success updates
        /// the variables, while setting it to unassigned does not.
        /// </summary>
        private void SetEventVariable(EventDetailInfo eventDetailInfo)
        {
            if (eventDetailInfo.GetEventState() != QuestState.Unassigned &&
                eventDetailInfo.GetEventEntryState(eventDetailInfo.EntryNum) == QuestState.Success)
            {
                if (eventDetailInfo.EventType == EventType.Quest)
                {
                    DialogueLua.SetVariable("LastSavedQuestMainName", eventDetailInfo.MainName);
                    DialogueLua.SetVariable("LastSavedQuestFullName", eventDetailInfo.FullName);
                    
                    if (!eventDetailInfo.IsExperimentJournalEvent())
                    {
                        DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", eventDetailInfo.MainName);
                        DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", eventDetailInfo.FullName);
                    }
                    else
                    {
                        // Experiment-journal quests are excluded from the ExceptExperimentJournal
                        // variables. Instead, the quest whose QuestGameOrder is one lower is
                        // stored. For example, order 4 looks up the item with order 3; if that
                        // item is named X and has 5 entries, the full name becomes X_5.
                        int questGameOrder = DialogueLua.GetQuestField(eventDetailInfo.MainName, "QuestGameOrder").AsInt;

                        // At order 1 or below there is no earlier quest, so the
                        // ExceptExperimentJournal variables keep their previous values.
                        if (questGameOrder > 1)
                        {
                            var item = DialogueManager.MasterDatabase.items.Find(
                                Item => Item.LookupInt("QuestGameOrder").CompareTo(questGameOrder - 1) == 0);

                            DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", item.Name);
                            DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal",
                                $"{item.Name}_{QuestLog.GetQuestEntryCount(item.Name)}");
                        }
                    }
                }
                else if (eventDetailInfo.EventType == EventType.Direction)
                {
                    DialogueLua.SetVariable("LastSavedDirectionMainName", eventDetailInfo.MainName);
                    DialogueLua.SetVariable("LastSavedDirectionFullName", eventDetailInfo.FullName);
                }
            }
        }

        /// <summary>
        /// Reduces the event state to three labels. Any state other than Unassigned or Success,
        /// such as Active, shows as active and disables the whole-event state buttons, so only
        /// entries can be edited then.
        /// </summary>
        private void RefreshEventState()
        {
            EventDetailInfo eventDetailInfo = new EventDetailInfo(_textEvent.text);

            if (eventDetailInfo.GetEventState() == QuestState.Unassigned)
            {
                _textEventState.text = "unassigned";

                btnLeftEventState.interactable = true;
                btnRightEventState.interactable = true;
            }
            else if (eventDetailInfo.GetEventState() == QuestState.Success)
            {
                _textEventState.text = "success";

                btnLeftEventState.interactable = true;
                btnRightEventState.interactable = true;
            }
            else
            {
                _textEventState.text = "active";

                btnLeftEventState.interactable = false;
                btnRightEventState.interactable = false;
            }
        }

        /// <summary>
        /// Writes the quest's IsEventUnlocked field and then publishes an unlock command named by
        /// the full quest name, for example Quest_12. ByDebugUI marks the command as coming from
        /// this panel.
        /// </summary>
        private void OnIsEventUnlockedToggleSelected(bool value)
        {
            Debug.Log("[OnIsEventUnlockedToggleClick] " + value.ToString().ToLower());
            toggleIsEventUnlocked.isOn = value;
            DialogueLua.SetQuestField(_textEvent.text, "IsEventUnlocked", value);

            this.Publish(new UnlockIAPQuestEventCommand()
            {
                QuestMainName = _textEvent.text,
                ByDebugUI = true
            });
        }

        /// <summary>
        /// Only the Lua quest field is written; no command is published for this toggle.
        /// </summary>
        private void OnIsIAPEventToggleSelected(bool value)
        {
            Debug.Log("[OnIsIAPEventToggleSelected] " + value.ToString().ToLower());
            toggleIsIAPEvent.isOn = value;

            DialogueLua.SetQuestField(_textEvent.text, "IsIAPEvent", value);
        }

        /// <summary>
        /// The toggle means locked, so its value is inverted. When it is on, every location whose
        /// name contains WorldGroup gets IsUnlocked set to false, and when it is off they all get
        /// true.
        /// </summary>
        private void OnIsWorldGroupLockedToggleClick(bool value)
        {
            Debug.Log("OnIsWorldGroupLockedToggleClick");

            List<Location> locations = DialogueManager.MasterDatabase.locations.FindAll(location =>
                location.Name.Contains("WorldGroup"));

            for (int i = 0; i < locations.Count; ++i)
            {
                Debug.Log("location : " + locations[i].Name);
                DialogueLua.SetLocationField(locations[i].Name, "IsUnlocked", !value);
            }
        }

        /// <summary>
        /// Parses the typed count and assigns it to endingCount on a new wrapper for the same
        /// save-data key that SetEndingCount reads. Non-numeric text makes int.Parse throw before
        /// the assignment.
        /// </summary>
        private void OnInputEndingCountEdit(string input)
        {
            GDEGame_SaveDataData item =
                new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData);

            item.endingCount = int.Parse(input);
        }

        [Serializable]
        public struct LeftRightButton
        {
            public Button btnLeft;
            public Button btnRight;
        }
    }
}
