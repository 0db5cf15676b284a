/*
 * Tracks the game status as a history stack. A change command pushes the status being left, and a
 * go-back command pops it back. A GameStatusChangedEvent is published only when the status
 * actually differs. One-shot actions can be queued by type; each time the status becomes Normal,
 * one of them runs in a fixed priority order after a frame's delay.
 */
using uFrame.IOC;
using UnityEngine;
using uFrame.Kernel;
using System;
using System.Collections.Generic;
using uFrame.MVVM.Services;
using UnityEngine.Events;
using UniRx;

namespace Welravia {
    public class GameManagerService : GameManagerServiceBase {
        #region variables
        [Inject("GameManager")]
        public GameManagerViewModel gameManager;
        #endregion

        /// <summary>
        /// Holds statuses that were left, one per change command, including changes to the same
        /// status, so a later pop can restore them.
        /// </summary>
        private Stack<GameStatus> _gameStatusStack = new Stack<GameStatus>();

        /// <summary>
        /// A single instance is reused for every publish. Every field is assigned before each
        /// Publish, so no value leaks from an earlier change.
        /// </summary>
        private GameStatusChangedEvent _cacheGameStatusChangedEvent = default(GameStatusChangedEvent);

        /// <summary>
        /// At most one pending action per type; adding a second of the same type is rejected with
        /// an error log.
        /// </summary>
        private Dictionary<NormalStatusActionType, Action> _normalStatusActionDict =
            new Dictionary<NormalStatusActionType, Action>();

        public override void Setup() {
            base.Setup();
            // Fires only on a change into Normal while actions are pending.
            OnEvent<GameStatusChangedEvent>().Where(a => a.Status == GameStatus.Normal)
                .Where(_ => _normalStatusActionDict.Count > 0)
                .Subscribe(_ => { StartCoroutine(InvokeNormalStatusAction()); }).DisposeWith(this);

        }

        private System.Collections.IEnumerator InvokeNormalStatusAction() {
            Debug.Log("_normalStatusActionDict.Count : " + _normalStatusActionDict.Count);
            // Waits one frame, then rechecks the status, since another change may have happened in
            // between; if the status is no longer Normal, nothing runs.
            yield return null;


            if (gameManager.GameStatus == GameStatus.Normal) {

                // Runs only the highest-priority pending action and removes it. Priority is
                // Tutorial, IllustOpen, IAPQuestOpen, RateApp, PromotionPopup, then
                // KickstarterPopup. The rest wait for the next change into Normal.
                if (_normalStatusActionDict.ContainsKey(NormalStatusActionType.Tutorial)) {
                    _normalStatusActionDict[NormalStatusActionType.Tutorial]();
                    _normalStatusActionDict.Remove(NormalStatusActionType.Tutorial);
                }
                else if (_normalStatusActionDict.ContainsKey(NormalStatusActionType.IllustOpen)) {
                    _normalStatusActionDict[NormalStatusActionType.IllustOpen]();
                    _normalStatusActionDict.Remove(NormalStatusActionType.IllustOpen);
                }
                else if (_normalStatusActionDict.ContainsKey(NormalStatusActionType.IAPQuestOpen)) {
                    _normalStatusActionDict[NormalStatusActionType.IAPQuestOpen]();
                    _normalStatusActionDict.Remove(NormalStatusActionType.IAPQuestOpen);
                }
                else if (_normalStatusActionDict.ContainsKey(NormalStatusActionType.RateApp)) {
                    _normalStatusActionDict[NormalStatusActionType.RateApp]();
                    _normalStatusActionDict.Remove(NormalStatusActionType.RateApp);
                }
                else if (_normalStatusActionDict.ContainsKey(NormalStatusActionType.PromotionPopup)) {
                    _normalStatusActionDict[NormalStatusActionType.PromotionPopup]();
                    _normalStatusActionDict.Remove(NormalStatusActionType.PromotionPopup);
                }
                else if (_normalStatusActionDict.ContainsKey(NormalStatusActionType.KickstarterPopup)) {
                    _normalStatusActionDict[NormalStatusActionType.KickstarterPopup]();
                    _normalStatusActionDict.Remove(NormalStatusActionType.KickstarterPopup);
                }
            }
        }

        #region Service Methods

        public override void AddActionToNormalStatusActionCommandHandler(AddActionToNormalStatusActionCommand data) {
            base.AddActionToNormalStatusActionCommandHandler(data);
            Debug.Log("action type : " + data.NormalStatusActionInfo.NormalStatusActionType);
            if (!_normalStatusActionDict.ContainsKey(data.NormalStatusActionInfo.NormalStatusActionType)) {
                _normalStatusActionDict.Add(data.NormalStatusActionInfo.NormalStatusActionType,
                    data.NormalStatusActionInfo.Action);
            }
            else {
                Debug.LogError("same key exists in dictionary : " + data.NormalStatusActionInfo.NormalStatusActionType);
            }
            Debug.Log("added action to normalstatus action stack. count : " + _normalStatusActionDict.Count);
        }

        public override void GameStatusChangeCommandHandler(GameStatusChangeCommand data) {
            base.GameStatusChangeCommandHandler(data);
            // Leaving GameToMainMenu for MainMenu resets the history, so after the push below the
            // stack holds only GameToMainMenu.
            if (gameManager.GameStatus == GameStatus.GameToMainMenu &&
                data.NextStatus == GameStatus.MainMenu) {
                _gameStatusStack.Clear();
            }
            
            gameManager.PrevGameStatus = gameManager.GameStatus;
            gameManager.GameStatus = data.NextStatus;
            Debug.LogFormat("GameStatusChanged {0} -> {1}.", gameManager.PrevGameStatus, gameManager.GameStatus);
            // The push happens before the same-status check, so a no-op change still adds a stack
            // entry that a later pop will consume.
            _gameStatusStack.Push(gameManager.PrevGameStatus);
            if (gameManager.PrevGameStatus == gameManager.GameStatus) {
                return;
            }

            Debug.LogFormat("GameStatusChangedEvent. PrevStatus : {0}, Status : {1}, EventType : {2}", 
                gameManager.PrevGameStatus, gameManager.GameStatus, data.NextEventType);
            // Example: Normal to Event with event type Quest publishes PrevStatus Normal, Status
            // Event, EventType Quest and ChangeType Push, with the previous types set to None.
            _cacheGameStatusChangedEvent.PrevStatus = gameManager.PrevGameStatus;
            _cacheGameStatusChangedEvent.Status = gameManager.GameStatus;
            _cacheGameStatusChangedEvent.PrevEventType = EventType.None;
            _cacheGameStatusChangedEvent.EventType = data.NextEventType;
            _cacheGameStatusChangedEvent.PrevPopupType = PopupType.None;
            _cacheGameStatusChangedEvent.PopupType = data.NextPopupType;
            _cacheGameStatusChangedEvent.ChangeType = GameStatusChangeType.Push;
            Publish(_cacheGameStatusChangedEvent);
        }

        /// <summary>
        /// Restores the last pushed status. Prev becomes the new top of the stack, or None when the
        /// stack is empty. Example: Normal, then Event, then a popup status pushes Normal and
        /// Event; a pop restores Event with Prev Normal. Popping an empty stack throws.
        /// </summary>
        public override void GameStatusChangeToPrevStatusCommandHandler(GameStatusChangeToPrevStatusCommand data) {
            base.GameStatusChangeToPrevStatusCommandHandler(data);
            var lastGameStatus = gameManager.GameStatus;
            gameManager.GameStatus = _gameStatusStack.Pop();
            if (_gameStatusStack.Count > 0) {
                gameManager.PrevGameStatus = _gameStatusStack.Peek();
            }
            else {
                gameManager.PrevGameStatus = GameStatus.None;
            }

            Debug.LogFormat("GameStatusChanged {0} -> {1}", lastGameStatus, gameManager.GameStatus);
            // No event is published when the restored status equals the current one.
            if (lastGameStatus == gameManager.GameStatus) {
                return;
            }
            // On a pop the previous event and popup types come from the command, and the new ones
            // are set to None.
            _cacheGameStatusChangedEvent.PrevStatus = lastGameStatus;
            _cacheGameStatusChangedEvent.Status = gameManager.GameStatus;
            _cacheGameStatusChangedEvent.PrevEventType = data.PrevEventType;
            _cacheGameStatusChangedEvent.EventType = EventType.None;
            _cacheGameStatusChangedEvent.PrevPopupType = data.PrevPopupType;
            _cacheGameStatusChangedEvent.PopupType = PopupType.None;
            _cacheGameStatusChangedEvent.ChangeType = GameStatusChangeType.Pop;
            Publish(_cacheGameStatusChangedEvent);
        }
        #endregion
    }

}
