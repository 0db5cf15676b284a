/*
 * Builds a chapter-by-chapter story review from the Dialogue System database and shows the
 * dialogue of each quest's completed stones. Initialize walks every conversation whose title
 * contains "Quest/" and turns each non-group entry linked from its start into a stone, followed by
 * its chain of spoken lines. Stones are then grouped into quests by name, and quests go either
 * into chapters or into the experiment journal list, each sorted by game order and stone number.
 * QuestElement binds one quest to a list toggle using Lua quest fields, and
 * StoneDialogueReviewInterface formats the completed stones as rich text and lets the player cycle
 * through them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using UnityEngine.SceneManagement;
using UniRx;
using uFrame.Kernel.Serialization;
using TMPro;
using uFrame.MVVM.Services;
using System.Text;
using PixelCrushers.DialogueSystem;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Welravia
{
    public class BaseStoryReviewUIView : BaseStoryReviewUIViewBase
    {
        /// <summary>
        /// Maps the Lua "Chapter" quest field to that chapter's quests, excluding experiment
        /// journal quests; a chapter can end up with an empty list if all of its quests are
        /// journals.
        /// </summary>
        protected Dictionary<int, ChapterDialogue> _chapterDialogueDict = new Dictionary<int, ChapterDialogue>();
        /// <summary>
        /// Experiment journal quests only, ordered by questGameOrder ascending.
        /// </summary>
        protected List<QuestDialogue> _experimentJournalDialogueList = new List<QuestDialogue>();

        protected override void Initialize()
        {
            base.Initialize();

            BaseStoryReviewUI.PopupType = PopupType.OnScreen;

            // Extraction runs once here, so database changes made later are not picked up unless
            // ExtractDialogueDataFromDialogueDB is called again.
            ExtractDialogueDataFromDialogueDB();
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<OpenStoryReviewUICommand>().Subscribe(_ => ExecuteShow()).DisposeWith(this);
        }

        protected virtual void ExtractDialogueDataFromDialogueDB()
        {
            UnityEngine.Debug.Log("ExtractDialogueDataFromDialogueDB");

            // Both collections are cleared first so that a repeated extraction replaces the data
            // instead of appending duplicates.
            _chapterDialogueDict.Clear();
            _experimentJournalDialogueList.Clear();

            var stoneDialogueList = new List<StoneDialogue>();
            var questDialogueDict = new Dictionary<string, QuestDialogue>();

            for (int i = 0; i < DialogueManager.MasterDatabase.conversations.Count; i++)
            {
                var conversation = DialogueManager.MasterDatabase.conversations[i];

                // Contains matches "Quest/" anywhere in the title, not only as a prefix.
                if (!conversation.Title.Contains("Quest/"))
                    continue;

                // The start entry's outgoing links are the stones; its own text is not read.
                BuildStoneDialogueList(conversation.GetFirstDialogueEntry(), stoneDialogueList);
            }

            // The quest dictionary must exist before the two calls below, which split it by the
            // IsExperimentJournal field, so each quest lands in exactly one of them.
            BuildQuestDialogueDict(stoneDialogueList, questDialogueDict);
            BuildChapterDialogueDict(questDialogueDict);
            BuildExperimentJournalDialgoueList(questDialogueDict);

            UnityEngine.Debug.LogFormat("StoryReviewDataExtract. Chater : {0}, Quest : {1}, Stone : {2}", _chapterDialogueDict.Count, questDialogueDict.Count, stoneDialogueList.Count);
        }

        private void BuildStoneDialogueList(DialogueEntry firstDialogueEntry, List<StoneDialogue> stoneDialogueList)
        {
            for (int i = 0; i < firstDialogueEntry.outgoingLinks.Count; i++)
            {
                var entry = DialogueManager.MasterDatabase.GetDialogueEntry(firstDialogueEntry.outgoingLinks[i]);

                // Group entries carry no stone of their own; recursing into them collects stones
                // nested under groups at any depth.
                if (entry.isGroup)
                {
                    BuildStoneDialogueList(entry, stoneDialogueList);
                    continue;
                }

                var stoneDialogue = new StoneDialogue();
                // A title such as "Q01_Main_3" gives questMainName "Q01_Main" and stoneNum 3;
                // parts after the third are ignored, and a non-numeric third part makes int.Parse
                // throw.
                var titleParts = entry.Title.Split('_');

                // Titles with fewer than three parts are logged and skipped, so that stone is left
                // out of the review.
                if (titleParts.Length < 3)
                {
                    UnityEngine.Debug.LogError("entry.Title : " + entry.Title);
                    continue;
                }

                stoneDialogue.questMainName = string.Format("{0}_{1}", titleParts[0], titleParts[1]);
                stoneDialogue.stoneNum = int.Parse(titleParts[2]);

                // Follows only the first outgoing link of each entry until an entry has no links;
                // the stone entry itself is passed over because the loop advances before reading
                // text.
                while (entry.outgoingLinks.Count != 0)
                {
                    entry = DialogueManager.MasterDatabase.GetDialogueEntry(entry.outgoingLinks.First());

                    var dialogueText = !string.IsNullOrEmpty(entry.LocalizedDialogueText) ? entry.LocalizedDialogueText : entry.DialogueText;

                    // An entry without text is skipped, but the chain still continues from it
                    // because entry has already advanced.
                    if (string.IsNullOrEmpty(dialogueText))
                        continue;

                    var actor = DialogueManager.MasterDatabase.GetActor(entry.ActorID);
                    // A missing actor or ActorID 999 becomes the literal "Narration", which
                    // GenerateStoneDialogueText checks to choose narration formatting.
                    var actorName = (actor == null || entry.ActorID == 999) ? "Narration" : actor.LocalizedName;

                    stoneDialogue.dialogueElementList.Add(new DialogueElement(actorName, dialogueText));
                }

                stoneDialogueList.Add(stoneDialogue);
            }
        }

        private void BuildQuestDialogueDict(List<StoneDialogue> stoneDialogueList, Dictionary<string, QuestDialogue> questDialogueDict)
        {
            UnityEngine.Debug.Log("Build QuestDialogue");

            for (int i = 0; i < stoneDialogueList.Count; i++)
            {
                var stoneDialogue = stoneDialogueList[i];
                var questMainName = stoneDialogue.questMainName;

                QuestDialogue questDialogue;
                // Stones are grouped by questMainName; the first stone of a quest creates its
                // QuestDialogue.
                if (!questDialogueDict.TryGetValue(questMainName, out questDialogue))
                {
                    questDialogue = new QuestDialogue();
                    questDialogueDict.Add(questMainName, questDialogue);
                }

                questDialogue.questMainName = questMainName;
                // The quest item is looked up under the same name; its title, order and entry
                // count are reassigned for every stone of the quest, each time with the same
                // values.
                questDialogue.questTitle = DialogueManager.MasterDatabase.GetItem(questMainName).LookupLocalizedValue("EventName");
                questDialogue.questGameOrder = DialogueManager.MasterDatabase.GetItem(questMainName).LookupInt("QuestGameOrder");
                // entrySize is the quest's entry count in the quest log, which the review treats
                // as the number of stones and of indicator nodes to show.
                questDialogue.entrySize = QuestLog.GetQuestEntryCount(questMainName);
                questDialogue.stoneDialogueList.Add(stoneDialogue);
            }
        }

        private void BuildChapterDialogueDict(Dictionary<string, QuestDialogue> questDialogueDict)
        {
            UnityEngine.Debug.Log("Build ChapterDialogue");

            foreach (var pair in questDialogueDict)
            {
                // The chapter slot is created before the journal check, so journal quests can
                // still add empty chapters.
                var chapter = DialogueLua.GetQuestField(pair.Key, "Chapter").AsInt;

                if (!_chapterDialogueDict.ContainsKey(chapter))
                {
                    _chapterDialogueDict.Add(chapter, new ChapterDialogue());
                }

                if (!DialogueLua.GetQuestField(pair.Value.questMainName, "IsExperimentJournal").AsBool)
                {
                    _chapterDialogueDict[chapter].questDialogueList.Add(pair.Value);
                }
            }

            foreach (var pair in _chapterDialogueDict)
            {
                var questDialogueList = pair.Value.questDialogueList;

                // List.Sort is not stable, so quests with equal questGameOrder can appear in any
                // order.
                questDialogueList.Sort((x, y) => x.questGameOrder.CompareTo(y.questGameOrder));

                for (int i = 0; i < questDialogueList.Count; i++)
                {
                    // Sorting by stoneNum lets GenerateStoneDialogueText read stone i at index i -
                    // 1, which holds when stone numbers run from 1 without gaps.
                    questDialogueList[i].stoneDialogueList.Sort((x, y) => x.stoneNum.CompareTo(y.stoneNum));
                }
            }
        }

        private void BuildExperimentJournalDialgoueList(Dictionary<string, QuestDialogue> questDialogueDict)
        {
            foreach (var pair in questDialogueDict)
            {
                if (DialogueLua.GetQuestField(pair.Value.questMainName, "IsExperimentJournal").AsBool)
                {
                    _experimentJournalDialogueList.Add(pair.Value);
                    // Journal stones are sorted here because BuildChapterDialogueDict only sorts
                    // the quests it kept.
                    pair.Value.stoneDialogueList.Sort((x, y) => x.stoneNum.CompareTo(y.stoneNum));
                }
            }

            _experimentJournalDialogueList.Sort((x, y) => x.questGameOrder.CompareTo(y.questGameOrder));
        }

        /// <summary>
        /// One spoken line with the speaker name already resolved, "Narration" included.
        /// </summary>
        protected struct DialogueElement
        {
            public string actorName;
            public string dialogueText;

            public DialogueElement(string actor, string text)
            {
                actorName = actor;
                dialogueText = text;
            }
        }

        /// <summary>
        /// All lines of one stone, tagged with its quest name and number taken from the entry
        /// title.
        /// </summary>
        protected class StoneDialogue
        {
            public string questMainName;
            public int stoneNum;
            public List<DialogueElement> dialogueElementList;

            public StoneDialogue()
            {
                dialogueElementList = new List<DialogueElement>();
            }
        }

        protected class QuestDialogue
        {
            public string questMainName;
            public string questTitle;
            public int questGameOrder;
            public int entrySize;
            public List<StoneDialogue> stoneDialogueList;

            public QuestDialogue()
            {
                stoneDialogueList = new List<StoneDialogue>();
            }
        }

        protected class ChapterDialogue
        {
            public List<QuestDialogue> questDialogueList;

            public ChapterDialogue()
            {
                questDialogueList = new List<QuestDialogue>();
            }
        }

        /// <summary>
        /// Ties a quest list toggle to a QuestDialogue and reflects the quest's Lua state in its
        /// interactability and title.
        /// </summary>
        protected class QuestElement
        {
            public Toggle elementToggle;
            GameObject _gameObject;
            TextMeshProUGUI _questTitle;
            QuestDialogue _questDialogueInfo;

            /// <summary>
            /// Completed stone numbers (1-based), sorted ascending; refilled only when an assigned
            /// quest is set, so an unassigned quest keeps the previous values.
            /// </summary>
            public List<int> entryCompletedAtLeastOnceList = new List<int>();

            public QuestElement(Toggle elementToggle)
            {
                this.elementToggle = elementToggle;
                _gameObject = elementToggle.gameObject;
                // The toggle needs a child "TextName" carrying a TextMeshProUGUI.
                _questTitle = elementToggle.gameObject.transform.Find("TextName").GetComponent<TextMeshProUGUI>();
            }

            public QuestDialogue QuestDialogue
            {
                get
                {
                    return _questDialogueInfo;
                }

                set
                {
                    _questDialogueInfo = value;

                    // Setting null disables and hides the element, leaving the slot unused.
                    if (_questDialogueInfo == null)
                    {
                        elementToggle.interactable = false;
                        _gameObject.SetActive(false);
                        return;
                    }

                    var questState = QuestState.Unassigned;

                    var isCompletedAtLeastOnceResult = DialogueLua.GetQuestField(_questDialogueInfo.questMainName, "IsCompletedAtLeastOnce");

                    // IsCompletedAtLeastOnce forces Success so that a quest finished once stays
                    // reviewable whatever its current log state is.
                    if (isCompletedAtLeastOnceResult.AsBool)
                    {
                        questState = QuestState.Success;
                    }
                    else
                    {
                        questState = QuestLog.GetQuestState(_questDialogueInfo.questMainName);
                    }

                    // An unassigned quest stays visible but cannot be selected, and its title is
                    // masked as "???".
                    if (questState == QuestState.Unassigned)
                    {
                        elementToggle.interactable = false;
                        _questTitle.text = "???";
                    }
                    else
                    {
                        elementToggle.interactable = true;
                        _questTitle.text = _questDialogueInfo.questTitle;

                        entryCompletedAtLeastOnceList.Clear();

                        // The field holds comma-separated stone numbers; "3,1,2" becomes [1, 2, 3]
                        // after the sort, duplicates are kept, and a non-numeric item makes
                        // int.Parse throw.
                        var result = DialogueLua.GetQuestField(_questDialogueInfo.questMainName, "EntryCompletedAtLeastOnceList");
                        var entryCompletedAtLeastOnceListString = result.AsString;

                        if (!MMTools.IsNullOrEmptyOrNil(entryCompletedAtLeastOnceListString))
                        {
                            var entryCompletedAtLeastOnceArray = entryCompletedAtLeastOnceListString.Split(',');

                            for (int i = 0; i < entryCompletedAtLeastOnceArray.Length; i++)
                            {
                                entryCompletedAtLeastOnceList.Add(int.Parse(entryCompletedAtLeastOnceArray[i]));
                            }

                            entryCompletedAtLeastOnceList.Sort();
                        }
                    }

                    // Reached for both assigned and unassigned quests, so only a null quest hides
                    // the element.
                    _gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Drives the dialogue panel: builds the text for each completed stone of the selected
        /// quest, colors the stone indicator and steps between stones.
        /// </summary>
        protected class StoneDialogueReviewInterface
        {
            /// <summary>
            /// TextMeshPro rich text tags; narration and spoken lines share one color, and actor
            /// names use another.
            /// </summary>
            const string _TextColorStartTag_Narration = "<color=black>";
            const string _TextColorStartTag_Actor = "<color=#420000FF>";
            const string _TextColorStartTag_ActorScript = "<color=black>";
            const string _TextColorEndTag = "</color>";

            GameObject _dialoguePanel;
            TextMeshProUGUI _stoneDialogueText;
            ScrollRect _textScrollRect;

            Transform _stoneIndicator;
            Button _stoneIndicatorLeftButton;
            Button _stoneIndicatorRightButton;
            Image[] _stoneNodes;
            /// <summary>
            /// Position in QuestElement.entryCompletedAtLeastOnceList, not a stone number.
            /// </summary>
            int _curEntryCompletedAtLeastOnceListIndex;
            /// <summary>
            /// While true, the next quest shown starts at the last saved stone; it is cleared after
            /// one use and set again by Reset.
            /// </summary>
            bool _shouldShowLastStoneInLastQuest = true;
            StringBuilder _sb;

            QuestElement _questElement;
            /// <summary>
            /// Stone number to prebuilt rich text, filled only for completed stones.
            /// </summary>
            Dictionary<int, string> _stoneDialogueDict = new Dictionary<int, string>();

            public ScrollRect textScrollRect
            {
                get
                {
                    return _textScrollRect;
                }
            }

            public StoneDialogueReviewInterface(GameObject gameObject)
            {
                _dialoguePanel = gameObject;
                _textScrollRect = gameObject.transform.Find("ScrollViewDialogue").GetComponent<ScrollRect>();
                _stoneDialogueText = gameObject.transform.Find("ScrollViewDialogue/Viewport/Content/TextDialogue").GetComponent<TextMeshProUGUI>();

                _stoneIndicator = gameObject.transform.Find("StoneIndicator");
                _stoneIndicatorLeftButton = _stoneIndicator.Find("ButtonLeft").GetComponent<Button>();
                _stoneIndicatorRightButton = _stoneIndicator.Find("ButtonRight").GetComponent<Button>();

                var stoneNodes = _stoneIndicator.Find("StoneNodes");
                // Ten fixed slots filled from the StoneNodes children in order, so slot i stands
                // for stone i + 1.
                _stoneNodes = new Image[10];

                for (int i = 0; i < stoneNodes.childCount; i++)
                {
                    _stoneNodes[i] = stoneNodes.GetChild(i).GetComponent<Image>();
                }

                // Hidden until a quest with more than one entry is shown.
                _stoneIndicator.gameObject.SetActive(false);

                // The buttons call the same handlers that StoneLeftClick and StoneRightClick guard
                // by button visibility.
                _stoneIndicatorLeftButton.onClick.AddListener(() => OnStoneLeftClicked());

                _stoneIndicatorRightButton.onClick.AddListener(() => OnStoneRightClicked());

                _sb = new StringBuilder();
            }

            public QuestElement QuestElement
            {
                get
                {
                    return _questElement;
                }

                // The order matters: text is built first, the indicator then paints nodes white or
                // black, and only after that can ShowStoneDialogue mark the current node red
                // without being overwritten.
                set
                {
                    _questElement = value;

                    _dialoguePanel.SetActive(true);

                    GenerateStoneDialogueText();

                    // A single-entry quest shows its text without the indicator.
                    SetStoneIndicatorActive(_questElement.QuestDialogue.entrySize > 1);

                    InitializeEntryCompletedAtLeastOnceListIndex();

                    // With no completed stones the panel opens but the text is not replaced, so
                    // ClearDialogue has to empty it beforehand.
                    if (QuestElement.entryCompletedAtLeastOnceList.Count > 0)
                        ShowStoneDialogue(QuestElement.entryCompletedAtLeastOnceList[_curEntryCompletedAtLeastOnceListIndex]);
                }
            }

            public void InitializeEntryCompletedAtLeastOnceListIndex()
            {
                if (_shouldShowLastStoneInLastQuest)
                {
                    // Experiment journals always start at their first completed stone.
                    if (JHTools.IsExperimentJournal(_questElement.QuestDialogue.questMainName))
                    {
                        _curEntryCompletedAtLeastOnceListIndex = 0;
                    }
                    else
                    {
                        var result = DialogueLua.GetVariable("LastSavedQuestFullNameExceptExperimentJournal");
                        var lastSavedQuestFullNameExceptExperimentJournal = result.AsString;

                        if (MMTools.IsNullOrEmptyOrNil(lastSavedQuestFullNameExceptExperimentJournal))
                        {
                            _curEntryCompletedAtLeastOnceListIndex = 0;
                        }
                        else
                        {
                            // Only the third '_' part, the entry number, is used, and the quest
                            // part of the saved name is not compared with the shown quest;
                            // "Q01_Main_4" with completed [1, 2, 4] gives index 2.
                            var arrayString = lastSavedQuestFullNameExceptExperimentJournal.Split('_');
                            var lastEntryNum = int.Parse(arrayString[2]);

                            UnityEngine.Debug.Log("lastEntryNum : " + lastEntryNum);

                            _curEntryCompletedAtLeastOnceListIndex = _questElement.entryCompletedAtLeastOnceList.IndexOf(lastEntryNum);

                            // An entry number that is not among the completed stones falls back to
                            // the first one.
                            if (_curEntryCompletedAtLeastOnceListIndex == -1)
                            {
                                UnityEngine.Debug.LogError("_curEntryCompletedAtLeastOnceListIndex == -1!. could not found lastEntryNum : " + lastEntryNum);
                                _curEntryCompletedAtLeastOnceListIndex = 0;
                            }
                        }
                    }

                    // Later selections start at index 0 until Reset or
                    // SetShouldShowLastStoneDialogue(true) arms the jump again.
                    _shouldShowLastStoneInLastQuest = false;
                }
                else
                {
                    _curEntryCompletedAtLeastOnceListIndex = 0;
                }


                UnityEngine.Debug.Log("_curEntryCompletedAtLeastOnceListIndex : " + _curEntryCompletedAtLeastOnceListIndex);

            }

            protected void GenerateStoneDialogueText()
            {
                UnityEngine.Debug.Log("GenerateStoneDialogueText");

                _stoneDialogueDict.Clear();

                // Stones are numbered 1 to entrySize, and stone i is read from stoneDialogueList[i
                // - 1].
                for (int i = 1; i <= _questElement.QuestDialogue.entrySize; i++)
                {
                    UnityEngine.Debug.Log("stoneIndex : " + i);

                    // Stones never completed get no text; ShowStoneDialogue is only called with
                    // completed numbers, so its dictionary lookup finds an entry.
                    if (!_questElement.entryCompletedAtLeastOnceList.Contains(i))
                        continue;

                    string prevActorName = null;
                    _sb.Clear();

                    var elementList = _questElement.QuestDialogue.stoneDialogueList[i - 1].dialogueElementList;

                    for (int j = 0; j < elementList.Count; j++)
                    {

                        var element = elementList[j];

                        // Narration gets a blank line when the speaker changes but no name header.
                        if (string.Equals(element.actorName, "Narration"))
                        {
                            if (!string.IsNullOrEmpty(prevActorName) && !string.Equals(prevActorName, element.actorName))
                            {
                                _sb.AppendLine();
                            }

                            _sb.Append(_TextColorStartTag_Narration);
                            _sb.Append(element.dialogueText);
                            _sb.Append(_TextColorEndTag);
                            _sb.AppendLine();
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(prevActorName) && !string.Equals(prevActorName, element.actorName))
                            {
                                _sb.AppendLine();
                            }

                            // Reduces to "first line or speaker changed": lines A, A, B print
                            // header A once and then header B after a blank line.
                            if (string.IsNullOrEmpty(prevActorName) || (!string.IsNullOrEmpty(prevActorName) && !string.Equals(prevActorName, element.actorName)))
                            {
                                _sb.Append(_TextColorStartTag_Actor);
                                _sb.Append(element.actorName);
                                _sb.Append(_TextColorEndTag);
                                _sb.AppendLine();
                            }

                            _sb.Append(_TextColorStartTag_ActorScript);
                            _sb.Append(element.dialogueText);
                            _sb.Append(_TextColorEndTag);
                            _sb.AppendLine();
                        }

                        prevActorName = element.actorName;
                    }

                    // Stored even when every line of the stone was empty.
                    _stoneDialogueDict[i] = _sb.ToString();
                }
            }

            void SetStoneIndicatorActive(bool active)
            {
                _stoneIndicator.gameObject.SetActive(active);

                if (active)
                {
                    // For example entrySize 3 with completed [1, 3] paints nodes 0 and 2 white and
                    // node 1 black, and hides nodes 3 to 9.
                    for (int i = 0; i < _stoneNodes.Length; i++)
                    {
                        if (_questElement.entryCompletedAtLeastOnceList.Contains(i + 1))
                        {
                            _stoneNodes[i].color = Color.white;
                        }
                        else
                        {
                            _stoneNodes[i].color = Color.black;
                        }

                        _stoneNodes[i].gameObject.SetActive(i < _questElement.QuestDialogue.entrySize);
                    }
                }
            }

            /// <summary>
            /// stoneIndex is a 1-based stone number; the scroll view is stopped and sent back to
            /// the top so each stone starts at its first line.
            /// </summary>
            protected void ShowStoneDialogue(int stoneIndex)
            {
                _stoneDialogueText.text = _stoneDialogueDict[stoneIndex];
                _textScrollRect.StopMovement();
                _textScrollRect.verticalNormalizedPosition = 1.0f;
                // The red marker is undone by the click handlers, which repaint the old node white
                // before moving.
                _stoneNodes[stoneIndex - 1].color = Color.red;
            }

            public void StoneLeftClick()
            {
                // Checks the button's own active flag, not whether the indicator above it is
                // shown.
                if(_stoneIndicatorLeftButton.gameObject.activeSelf)
                {
                    OnStoneLeftClicked();
                }
            }

            public void StoneRightClick()
            {
                if(_stoneIndicatorRightButton.gameObject.activeSelf)
                {
                    OnStoneRightClicked();
                }                
            }

            protected void OnStoneLeftClicked()
            {
                if (QuestElement.entryCompletedAtLeastOnceList.Count == 0)
                    return;

                _stoneNodes[QuestElement.entryCompletedAtLeastOnceList[_curEntryCompletedAtLeastOnceListIndex] - 1].color = Color.white;

                // Steps back with wrap-around: with completed [1, 2, 4] at index 0 it moves to
                // index 2 and shows stone 4.
                if (_curEntryCompletedAtLeastOnceListIndex - 1 < 0)
                {
                    _curEntryCompletedAtLeastOnceListIndex = QuestElement.entryCompletedAtLeastOnceList.Count - 1;
                }
                else
                {
                    _curEntryCompletedAtLeastOnceListIndex--;
                }

                ShowStoneDialogue(QuestElement.entryCompletedAtLeastOnceList[_curEntryCompletedAtLeastOnceListIndex]);
            }

            protected void OnStoneRightClicked()
            {
                if (QuestElement.entryCompletedAtLeastOnceList.Count == 0)
                    return;

                _stoneNodes[QuestElement.entryCompletedAtLeastOnceList[_curEntryCompletedAtLeastOnceListIndex] - 1].color = Color.white;

                // Steps forward and wraps from the last completed stone to the first.
                if (_curEntryCompletedAtLeastOnceListIndex + 1 >= QuestElement.entryCompletedAtLeastOnceList.Count)
                {
                    _curEntryCompletedAtLeastOnceListIndex = 0;
                }
                else
                {
                    _curEntryCompletedAtLeastOnceListIndex++;
                }

                ShowStoneDialogue(QuestElement.entryCompletedAtLeastOnceList[_curEntryCompletedAtLeastOnceListIndex]);
            }

            public void Reset()
            {
                ClearDialogue();
                // Re-arms the jump to the last saved stone for the next quest shown.
                SetShouldShowLastStoneDialogue(true);
            }

            public void SetShouldShowLastStoneDialogue(bool active)
            {
                _shouldShowLastStoneInLastQuest = active;
            }

            public void ClearDialogue()
            {
                // Hides only the indicator and the text; the dialogue panel stays active.
                _stoneIndicator.gameObject.SetActive(false);
                _stoneDialogueText.text = string.Empty;
            }
        }
    }
}
