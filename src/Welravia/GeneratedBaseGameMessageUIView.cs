/*
 * Runs an in-game HUD that shows queued game messages (up to three at a time), a level-entry
 * message, a time message and a save notice. Game messages arrive through
 * EnqueueGameMessageCommand into a waiting queue, each paired with a Util.Task wrapping
 * WriteGameMessage that is created with its second argument false and started later. When the
 * status becomes Normal, StartGameMessage starts or restarts ShowGameMessage, which regroups the
 * waiting queue by type, moves it into a showing queue and starts tasks while fewer than three are
 * on screen. WriteGameMessage claims an inactive piece view model, holds and fades it, then frees
 * the piece and removes its dictionary entry, which opens a slot. Game-status events pause, resume
 * or reset these flows.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using uFrame.Kernel;
using UniRx;
using UnityEngine;

namespace Welravia {
    
    
    /// <summary>
    /// 
    ///             This class provides a way for you to overwrite functionality in the generated BaseGameMessageUIViewBase class without
    ///             having it overwritten.  This class will only be generated the first time the BaseGameMessageUIViewBase file is 
    ///             generated and will never be overwritten after that so you place your code changes here.
    ///             
    ///                 - Create methods with the same name and signature as a generated method to replace the generated functionality.  The existing generated code will not be called at all.
    ///                 - Create virtual methods with the same name and signature as a generated method to extend the generated functionality.  Make sure to include a call to base.[methodName](params) within your method body.
    ///          
    /// </summary>
    public class BaseGameMessageUIView : BaseGameMessageUIViewBase {
        
        /// <summary>
        /// Injected game manager; ShowGameMessage reads its GameStatus every frame and ends its
        /// loop once the status is no longer Normal.
        /// </summary>
        [uFrame.IOC.InjectAttribute(@"GameManager")]
        public GameManagerViewModel gameManager;
        
        /// <summary>
        /// Number of game message slots: Awake collects this many children of GameMessageUI, and
        /// ShowGameMessage never lets more than this many message tasks run at once.
        /// </summary>
        private const int MAX_GAME_MESSAGE_SIZE = 3;
        /// <summary>
        /// TextMeshPro rich-text color tags that CreateGameMessage places around the quoted body,
        /// chosen by message type and closed by the suffix below.
        /// </summary>
        private const string GAME_MESSAGE_COLOR_QUESTJOURNAL_PREFIX = "<color=orange>";
        private const string GAME_MESSAGE_COLOR_ACHIEVEMENT_PREFIX = "<color=#6BB5DA>";
        private const string GAME_MESSAGE_COLOR_LEVELGROUP_PREFIX = "<color=#4FE17B>";
        private const string GAME_MESSAGE_COLOR_QUESTEND_PREFIX = "<color=#CF8EF8>";
        private const string GAME_MESSAGE_COLOR_SUFFIX = "</color>";
        
        private Transform _gameMessageUI;
        private Coroutine _gameMessageFadeOutCoroutine;
        /// <summary>
        /// Handle of the delayed StartGameMessage coroutine, kept so PauseGameMessage can stop it
        /// before it resumes tasks that the pause just froze.
        /// </summary>
        private Coroutine _gameMessageCoroutine;
        /// <summary>
        /// Runner for ShowGameMessage; created on first use and restarted with a fresh enumerator
        /// afterwards.
        /// </summary>
        private Util.Task _showGameMessageTask;
        private Transform _levelMessageUI;
        private TextMeshProUGUI _levelMessage;
        private CanvasGroup _levelMessageContainerCanvasGroup;
        private Util.Task _showLevelMessageTask;
        private Transform _timeMessageUI;
        private TextMeshProUGUI _timeMessage;
        private CanvasGroup _timeMessageContainerCanvasGroup;
        private Util.Task _showTimeMessageTask;
        private Transform _saveMessageUI;
        private CanvasGroup _saveMessageContainerCanvasGroup;
        private Sequence _saveMessageTweenSequence;
        /// <summary>
        /// Seconds a game message stays fully opaque before its fade-out begins.
        /// </summary>
        private float _gameMessageDurationTime = 4.5f;
        /// <summary>
        /// Fade-out length in seconds; WriteGameMessage lowers alpha by deltaTime divided by this
        /// value each frame, so 1 gives about one second.
        /// </summary>
        private float _gameMessageCanvasFadeOutDurationTime = 1f;
        private List<GameObject> _gameMessageGameObjectList = new List<GameObject>();
        /// <summary>
        /// Messages currently on screen, keyed by their info; an entry is removed by its own
        /// WriteGameMessage when the fade ends, and the count is what ShowGameMessage compares to
        /// MAX_GAME_MESSAGE_SIZE.
        /// </summary>
        private Dictionary<GameMessageInfo, Util.Task> _showingGameMessageTaskDic = new Dictionary<GameMessageInfo, Util.Task>();
        /// <summary>
        /// New arrivals in arrival order; regrouped by type only when ShowGameMessage drains it.
        /// </summary>
        private Queue<KeyValuePair<GameMessageInfo, Util.Task>> _waitingGameMessageQueue = new Queue<KeyValuePair<GameMessageInfo, Util.Task>>();
        /// <summary>
        /// Regrouped messages waiting for a free slot; filled and consumed by ShowGameMessage.
        /// </summary>
        private Queue<KeyValuePair<GameMessageInfo, Util.Task>> _showingGameMessageQueue = new Queue<KeyValuePair<GameMessageInfo, Util.Task>>();
        /// <summary>
        /// Level and time messages fade in for 1 s, hold for 3.5 s and fade out for 1 s, about 5.5
        /// s in total.
        /// </summary>
        private float _levelMessageDurationTime = 3.5f;
        private float _levelMessageCanvasFadeInDurationTime = 1f;
        private float _levelMessageCanvasFadeOutDurationTime = 1f;
        private float _timeMessageDurationTime = 3.5f;
        private float _timeMessageCanvasFadeInDurationTime = 1f;
        private float _timeMessageCanvasFadeOutDurationTime = 1f;
        
        /// <summary>
        /// Looks up child objects by fixed names under uiContainer; if any named child or component
        /// is absent, a later access in this method throws, so the prefab hierarchy must match
        /// these names.
        /// </summary>
        protected override void Awake() {
            base.Awake();
            _gameMessageUI = uiContainer.transform.Find("GameMessageUI");
            for (int i = 0; i < MAX_GAME_MESSAGE_SIZE; i++) {
                _gameMessageGameObjectList.Add(_gameMessageUI.GetChild(i).gameObject);
            }
            _levelMessageUI = uiContainer.transform.Find("LevelMessageUI");
            _levelMessageContainerCanvasGroup = _levelMessageUI.Find("LevelMessageContainer").GetComponent<CanvasGroup>();
            _levelMessage = _levelMessageContainerCanvasGroup.transform.Find("TextLevelMessage").GetComponent<TextMeshProUGUI>();
            _timeMessageUI = uiContainer.transform.Find("TimeMessageUI");
            _timeMessageContainerCanvasGroup = _timeMessageUI.Find("TimeMessageContainer").GetComponent<CanvasGroup>();
            _timeMessage = _timeMessageContainerCanvasGroup.transform.Find("TextTimeMessage").GetComponent<TextMeshProUGUI>();
            _saveMessageUI = uiContainer.transform.Find("SaveMessageUI");
            _saveMessageContainerCanvasGroup = _saveMessageUI.Find("SaveMessageContainer").GetComponent<CanvasGroup>();
        }
        
        /// <summary>
        /// Every piece view added to the collection is initialized as it arrives; the cast expects
        /// a BaseGameMessagePieceView.
        /// </summary>
        public override void GameMessagePieceCollectionAdded(uFrame.MVVM.Views.ViewBase view) {
            base.GameMessagePieceCollectionAdded(view);
            (view as BaseGameMessagePieceView).Initialize();
        }
        
        /// <summary>
        /// Deactivating the view clears game, time and save messages; the level message is not part
        /// of ResetAllMessage and keeps its state.
        /// </summary>
        protected override void OnInactive() {
            ResetAllMessage();
        }
        
        /// <summary>
        /// Routes the four message commands to their handlers; each subscription is disposed
        /// together with this view.
        /// </summary>
        protected override void SubscribeEvent() {
            base.SubscribeEvent();
            this.OnEvent<EnqueueGameMessageCommand>().Subscribe(a => {
            	EnqueueToWaitingGameMessage(a.MessageInfo);
            }).DisposeWith(this);
            this.OnEvent<ShowTimeMessageCommand>().Subscribe( a => {
            	StartTimeMessage(a.Message);
            }).DisposeWith(this);
            this.OnEvent<ShowSaveMessageCommand>().Subscribe( _ => {
            	ShowSaveMessage();
            }).DisposeWith(this);
            this.OnEvent<LevelMessageCommand>().Subscribe( a => {
            	StartLevelMessage(a.Message);
            }).DisposeWith(this);
        }
        
        private System.Collections.IEnumerator StartGameMessage() {
            Debug.Log("StartGameMessage");
            // Make sure it works fine, if update is not called after subcribse
            yield return new WaitForSeconds(0);
            // The game message container is shown again here because PauseGameMessage hides it.
            _gameMessageUI.gameObject.SetActive(true);
            // New arrivals need a fresh ShowGameMessage run so they are regrouped and moved into
            // the showing queue; with none waiting, the existing runner is only resumed from its
            // pause.
            if (_waitingGameMessageQueue.Count > 0) {
                if (_showGameMessageTask == null) {
                    _showGameMessageTask = new Util.Task(ShowGameMessage(), true);
                }
                else {
                    _showGameMessageTask.Restart(ShowGameMessage());
                }
            }
            else if (_showGameMessageTask != null) {
                _showGameMessageTask.Unpause();
            }
            // Resumes each message already on screen so its hold timer or fade continues where
            // PauseGameMessage froze it.
            IEnumerator<KeyValuePair<GameMessageInfo, Util.Task>> e = _showingGameMessageTaskDic.GetEnumerator();
            while (e.MoveNext()) {
                e.Current.Value.Unpause();
            }
        }
        
        /// <summary>
        /// Promotes at most one message per frame while the status is Normal and anything is queued
        /// or showing. Example: five messages arrive with nothing showing; frames one to three
        /// start three tasks, then the loop idles until a WriteGameMessage removes its entry, and
        /// the fourth starts on the next frame.
        /// </summary>
        private System.Collections.IEnumerator ShowGameMessage() {
            Debug.Log("ShowGameMessage");
            EnqueueWaitingGameMsgQueueToShowingSysMsgQueue();
            Debug.LogFormat("waitingMessageQueue.count : {0}, showingSystemMessageQueue.count : {1} _showingGameMessageTaskDic : {2}", _waitingGameMessageQueue.Count, _showingGameMessageQueue.Count, _showingGameMessageTaskDic.Count);
            
            while (gameManager.GameStatus == GameStatus.Normal && (_showingGameMessageQueue.Count > 0 || _showingGameMessageTaskDic.Count > 0)) {
                if (_showingGameMessageQueue.Count > 0 && _showingGameMessageTaskDic.Count < MAX_GAME_MESSAGE_SIZE) {
                    Debug.Log("showingSystemMessageQueue.Count > 0 && _currentShowingSystemMessageCnt < 4");
                    // A message whose info is already on screen is logged and dropped rather than
                    // started twice.
                    if (_showingGameMessageTaskDic.ContainsKey(_showingGameMessageQueue.Peek().Key)) {
                        Debug.LogError("An element with the same key already exists in the dictionary. : " + _showingGameMessageQueue.Peek().Key.Message);
                    }
                    else {
                        _showingGameMessageTaskDic.Add(_showingGameMessageQueue.Peek().Key, _showingGameMessageQueue.Peek().Value);
                        _showingGameMessageQueue.Peek().Value.Start();
                    }
                    // Dequeue runs in both branches so a duplicate cannot block the messages
                    // behind it.
                    _showingGameMessageQueue.Dequeue();
                    Debug.LogFormat("showingSystemMessageTaskDic.count : {0}, showingSystemMessageQueue.count : {1}", _showingGameMessageTaskDic.Count, _showingGameMessageQueue.Count);
                }
                yield return null;
            }
            // Reached when the queue and dictionary are both empty or the status leaves Normal;
            // messages still waiting then need the next StartGameMessage to restart this runner.
            _showGameMessageTask.Stop();
        }
        
        /// <summary>
        /// Lifetime of one on-screen message: claim a free piece, write the formatted text, hold it
        /// fully visible, fade it out, then release the piece and the slot.
        /// </summary>
        private System.Collections.IEnumerator WriteGameMessage(GameMessageInfo data) {
            Debug.Log("WriteSystemMessage");
            Debug.Log("Message : " + data.Message);
            float elepsedTime = 0;
            BaseGameMessagePieceViewModel messagePiece = GetEmptyGameMessagePiece();
            messagePiece.TextMessage.text = CreateGameMessage(data.MessageType, data.Message);
            messagePiece.MessageCanvasGroup.alpha = 1;
            // The check uses <= on accumulated deltaTime, so the hold lasts at least 4.5 s, about
            // 270 frames at 60 fps.
            while (elepsedTime <= _gameMessageDurationTime) {
                yield return null;
                elepsedTime += Time.deltaTime;
            }
            // Alpha falls linearly until it reaches zero or below; at 60 fps with a 1 s fade this
            // takes about 60 frames.
            while (messagePiece.MessageCanvasGroup.alpha > 0) {
                messagePiece.MessageCanvasGroup.alpha -= Time.deltaTime / _gameMessageCanvasFadeOutDurationTime;
                yield return null;
            }
            // Releasing the piece lets GetEmptyGameMessagePiece reuse it, and removing the entry
            // frees a slot for ShowGameMessage.
            messagePiece.IsActive = false;
            _showingGameMessageTaskDic.Remove(data);
        }
        
        private void CreateWaitingGameMessageQueue() {
            Debug.Log("CreateWaitingGameMessageQueue");
            // 암전된 시스템 메시지를 WriteSystemMessage() 와 CreateWaitingSysMsgQueue()에서 사용한다면 waitingMessageQueue의 foreach문에서 모든 요소에 접근할수 없는 문제가 생김
            // riteSystemMessage()에서 암전된 시스템메시지에 대한 정보를 삭제하여 해결.
            List<KeyValuePair<GameMessageInfo, Util.Task>> serializedDic = new List<KeyValuePair<GameMessageInfo, Util.Task>>(_waitingGameMessageQueue);
            // Rebuilds the waiting queue grouped as Achievement, LevelGroup, then QuestJournal;
            // FindAll keeps arrival order within each group. Example: [Quest A, Achievement B,
            // Level C, Achievement D] becomes [B, D, C, A]. A message of any other type is left
            // out of the new queue.
            List<KeyValuePair<GameMessageInfo, Util.Task>> sortedGameMessageList = new List<KeyValuePair<GameMessageInfo, Util.Task>>();
            sortedGameMessageList.AddRange(serializedDic.FindAll(data => data.Key.MessageType == GameMessageType.Achievement));
            sortedGameMessageList.AddRange(serializedDic.FindAll(data => data.Key.MessageType == GameMessageType.LevelGroup));
            sortedGameMessageList.AddRange(serializedDic.FindAll(data => data.Key.MessageType == GameMessageType.QuestJournal));
            _waitingGameMessageQueue = new Queue<KeyValuePair<GameMessageInfo, Util.Task>>(sortedGameMessageList);
        }
        
        /// <summary>
        /// Regrouping applies only to the waiting queue, so entries left in the showing queue from
        /// an earlier run stay ahead of the newly moved ones.
        /// </summary>
        private void EnqueueWaitingGameMsgQueueToShowingSysMsgQueue() {
            Debug.Log("EnqueueWaitingSysMsgQueueToShowingSysMsgQueue");
            CreateWaitingGameMessageQueue();
            while (_waitingGameMessageQueue.Count > 0) {
                _showingGameMessageQueue.Enqueue(_waitingGameMessageQueue.Dequeue());
            }
        }
        
        private void EnqueueToWaitingGameMessage(GameMessageInfo data) {
            Debug.Log("EnqueueSystemMessage");
            Debug.LogFormat("MessageType : {0}, Message : {1}", data.MessageType, data.Message);
            // The task is built when the message arrives but is started only when ShowGameMessage
            // gives it a slot.
            _waitingGameMessageQueue.Enqueue(new KeyValuePair<GameMessageInfo, Util.Task>(data, new Util.Task(WriteGameMessage(data), false)));
            Debug.Log("waitingMessageQueue.count : " + _waitingGameMessageQueue.Count);
        }
        
        private BaseGameMessagePieceViewModel GetEmptyGameMessagePiece() {
            Debug.Log("GetEmptyGameMessagePiece");
            // Takes the first inactive piece and marks it active at once, so the next call picks a
            // different one; ShowGameMessage's limit of three running tasks bounds how many pieces
            // are claimed together.
            BaseGameMessagePieceViewModel viewModel = BaseGameMessageUI.GameMessagePieceCollection.FirstOrDefault(a => !a.IsActive);
            if (viewModel == null) {
                Debug.LogError("should find available message GameObject at least");
            }
            viewModel.IsActive = true;
            return viewModel;
        }
        
        /// <summary>
        /// Builds the display text as a localized header line and then the body in single quotes
        /// inside a color tag. Example: LevelGroup with "Forest" yields the header, a line break,
        /// and &lt;color=#4FE17B&gt;'Forest'&lt;/color&gt;. For any other type the header and color
        /// stay null and StringBuilder appends nothing for them.
        /// </summary>
        private string CreateGameMessage(GameMessageType gameMessageType, string data) {
            string gameMessageHeader = null;
            string gameMessageHeaderColor = null;
            string gameMessageBody = null;
            gameMessageBody = data;
            if (gameMessageType == GameMessageType.LevelGroup) {
                gameMessageHeaderColor = GAME_MESSAGE_COLOR_LEVELGROUP_PREFIX;
                gameMessageHeader = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_GameMessage_LevelGroup);
            }
            else if (gameMessageType == GameMessageType.QuestJournal) {
                gameMessageHeaderColor = GAME_MESSAGE_COLOR_QUESTJOURNAL_PREFIX;
                gameMessageHeader = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_GameMessage_QuestJournal);
            }
            else if (gameMessageType == GameMessageType.Achievement) {
                gameMessageHeaderColor = GAME_MESSAGE_COLOR_ACHIEVEMENT_PREFIX;
                gameMessageHeader = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_GameMessage_Achievement);
            }
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append(gameMessageHeader);
            builder.Append("\n"); // line break
            builder.Append(gameMessageHeaderColor);
            builder.Append("'");
            builder.Append(gameMessageBody);
            builder.Append("'");
            builder.Append(GAME_MESSAGE_COLOR_SUFFIX);
            return builder.ToString();
        }
        
        private void ResetGameMessagePiece() {
            Debug.Log("ResetSystemMessageText");
            // Sends the reset command to every piece, whether it is active or not.
            for (int n = 0; n < BaseGameMessageUI.GameMessagePieceCollection.Count; n++) {
                BaseGameMessageUI.GameMessagePieceCollection[n].ExecuteResetGameMessagePiece();
            }
        }
        
        /// <summary>
        /// Stops the runner and empties the waiting queue, showing queue and dictionary, so a later
        /// StartGameMessage finds nothing to resume or start.
        /// </summary>
        private void ResetGameMessage() {
            Debug.Log("ResetSystemMessage");
            ResetGameMessagePiece();
            if (_showGameMessageTask != null) {
                _showGameMessageTask.Stop();
            }
            if (_gameMessageFadeOutCoroutine != null) {
                StopCoroutine(_gameMessageFadeOutCoroutine);
            }
            _gameMessageFadeOutCoroutine = null;
            _waitingGameMessageQueue.Clear();
            _showingGameMessageQueue.Clear();
            _showingGameMessageTaskDic.Clear();
        }
        
        private void PauseGameMessage() {
            Debug.Log("PauseGameMessage");
            // The delayed start is stopped first; otherwise it could run after this pause and
            // resume the tasks paused below.
            if (_gameMessageCoroutine != null) {
                StopCoroutine(_gameMessageCoroutine);
            }
            _gameMessageUI.gameObject.SetActive(false);
            if (_showGameMessageTask != null) {
                _showGameMessageTask.Pause();
            }
            IEnumerator<KeyValuePair<GameMessageInfo, Util.Task>> e = _showingGameMessageTaskDic.GetEnumerator();
            while (e.MoveNext()) {
                e.Current.Value.Pause();
            }
        }
        
        /// <summary>
        /// Turns the whole UI on if needed, then restarts the level task so a new level message
        /// replaces one still in progress.
        /// </summary>
        private void StartLevelMessage(string message) {
            Debug.Log("StartLevelMessage");
            if (!BaseGameMessageUI.IsActive) {
                BaseGameMessageUI.IsActive = true;
            }
            _levelMessageUI.gameObject.SetActive(true);
            if (_showLevelMessageTask == null) {
                _showLevelMessageTask = new Util.Task(ShowLevelMessage(message), true);
            }
            else {
                _showLevelMessageTask.Restart(ShowLevelMessage(message));
            }
        }
        
        // 레벨 진입 시 출력되는 시스템 메세지
        private System.Collections.IEnumerator ShowLevelMessage(string message) {
            Debug.Log("ShowLevelMessage : " + message);
            _levelMessage.text = message;
            // Each step waits for the previous one, so the text fades in, holds and fades out in
            // sequence.
            yield return StartCoroutine(MMHelper.Instance.FadeIn(_levelMessageContainerCanvasGroup, _levelMessageCanvasFadeInDurationTime));
            yield return new WaitForSeconds(_levelMessageDurationTime);
            yield return StartCoroutine(MMHelper.Instance.FadeOut(_levelMessageContainerCanvasGroup, _levelMessageCanvasFadeOutDurationTime));
        }
        
        private void PauseLevelMessage() {
            Debug.Log("PauseLevelMessage");
            _levelMessageUI.gameObject.SetActive(false);
            if (_showLevelMessageTask != null) {
                _showLevelMessageTask.Pause();
            }
        }
        
        private void UnpauseLevelMessage() {
            Debug.Log("UnpauseLevelMessage");
            _levelMessageUI.gameObject.SetActive(true);
            if (_showLevelMessageTask != null) {
                _showLevelMessageTask.Unpause();
            }
        }
        
        private void ResetLevelMessage() {
            Debug.Log("ResetLevelMessage");
            _levelMessageUI.gameObject.SetActive(false);
            // Alpha is set to zero so the next fade-in starts from an invisible container.
            _levelMessageContainerCanvasGroup.alpha = 0;
            if (_showLevelMessageTask != null) {
                _showLevelMessageTask.Stop();
            }
            _levelMessage.text = string.Empty;
        }
        
        /// <summary>
        /// Same flow as StartLevelMessage for the time message: a new message restarts the task and
        /// replaces the one shown.
        /// </summary>
        private void StartTimeMessage(string message) {
            Debug.Log("StartTimeMessage");
            if (!BaseGameMessageUI.IsActive) {
                BaseGameMessageUI.IsActive = true;
            }
            _timeMessageUI.gameObject.SetActive(true);
            if (_showTimeMessageTask == null) {
                _showTimeMessageTask = new Util.Task(ShowTimeMessage(message), true);
            }
            else {
                _showTimeMessageTask.Restart(ShowTimeMessage(message));
            }
        }
        
        private System.Collections.IEnumerator ShowTimeMessage(string message) {
            _timeMessage.text = message;
            yield return StartCoroutine(MMHelper.Instance.FadeIn(_timeMessageContainerCanvasGroup, _timeMessageCanvasFadeInDurationTime));
            yield return new WaitForSeconds(_timeMessageDurationTime);
            yield return StartCoroutine(MMHelper.Instance.FadeOut(_timeMessageContainerCanvasGroup, _timeMessageCanvasFadeOutDurationTime));
        }
        
        private void PauseTimeMessage() {
            Debug.Log("PauseTimeMessage");
            _timeMessageUI.gameObject.SetActive(false);
            if (_showTimeMessageTask != null) {
                _showTimeMessageTask.Pause();
            }
        }
        
        private void UnpauseTimeMessage() {
            Debug.Log("UnpauseTimeMessage");
            _timeMessageUI.gameObject.SetActive(true);
            if (_showTimeMessageTask != null) {
                _showTimeMessageTask.Unpause();
            }
        }
        
        private void ResetTimeMessage() {
            Debug.Log("ResetTimeMessage");
            _timeMessageUI.gameObject.SetActive(false);
            _timeMessageContainerCanvasGroup.alpha = 0;
            if (_showTimeMessageTask != null) {
                _showTimeMessageTask.Stop();
            }
            _timeMessage.text = string.Empty;
        }
        
        /// <summary>
        /// Each call builds a new sequence: fade in over 1 s, hold 1.5 s, fade out over 1 s, 3.5 s
        /// in total; the field then refers only to the newest sequence.
        /// </summary>
        private void ShowSaveMessage() {
            _saveMessageTweenSequence = DOTween.Sequence();
            _saveMessageTweenSequence.Append(_saveMessageContainerCanvasGroup.DOFade(1, 1f)).AppendInterval(1.5f).Append(_saveMessageContainerCanvasGroup.DOFade(0, 1f)).SetAutoKill();
            _saveMessageTweenSequence.Play();
        }
        
        /// <summary>
        /// Hides the save notice immediately and kills the most recent sequence.
        /// </summary>
        private void ResetSaveMessage() {
            Debug.Log("ResetSaveMessage");
            _saveMessageContainerCanvasGroup.alpha = 0;
            _saveMessageTweenSequence.Kill();
        }
        
        /// <summary>
        /// Resets game, time and save messages; the level message is handled separately by
        /// ResetLevelMessage.
        /// </summary>
        private void ResetAllMessage() {
            Debug.Log("ResetAllMessage");
            ResetGameMessage();
            ResetTimeMessage();
            ResetSaveMessage();
        }
        
        protected override void OnResetGameDataCompletedEvent(ResetGameDataEvent data) {
            base.OnResetGameDataCompletedEvent(data);
            ResetAllMessage();
        }
        
        /// <summary>
        /// At the start of the level-end phase, game messages are paused and kept, while the time
        /// message is cleared outright.
        /// </summary>
        protected override void OnLevelEndReadyEvent(LevelEndReadyEvent data) {
            base.OnLevelEndReadyEvent(data);
            if (data.State == LevelEndReadyEventState.Start) {
                PauseGameMessage();
                ResetTimeMessage();
            }
        }
        
        /// <summary>
        /// Leaving for the main menu clears all message state before the UI is closed.
        /// </summary>
        protected override void OnGameStatusGameToMainMenuChanged(GameStatusChangedEvent data) {
            base.OnGameStatusGameToMainMenuChanged(data);
            ResetAllMessage();
            ExecuteClose();
        }
        
        /// <summary>
        /// Returning to Normal reactivates the UI, starts the delayed StartGameMessage and resumes
        /// the time message; the level message is not resumed here.
        /// </summary>
        protected override void OnGameStatusNormalChanged(GameStatusChangedEvent data) {
            base.OnGameStatusNormalChanged(data);
            if (!BaseGameMessageUI.IsActive) {
                BaseGameMessageUI.IsActive = true;
            }
            _gameMessageCoroutine = StartCoroutine(StartGameMessage());
            UnpauseTimeMessage();
        }
        
        /// <summary>
        /// Event status freezes game messages and cancels the save notice; the time message is left
        /// running.
        /// </summary>
        protected override void OnGameStatusEventChanged(GameStatusChangedEvent data) {
            base.OnGameStatusEventChanged(data);
            PauseGameMessage();
            ResetSaveMessage();
        }
        
        protected override void OnGameStatusPopupChanged(GameStatusChangedEvent data) {
            base.OnGameStatusPopupChanged(data);
            // Coming from Event, game messages are already paused, and coming from another Popup
            // both are already paused, so pausing happens only when the popup opens over any other
            // status.
            if (data.PrevStatus != GameStatus.Event && data.PrevStatus != GameStatus.Popup) {
                PauseGameMessage();
                PauseTimeMessage();
            }
        }
    }
}
