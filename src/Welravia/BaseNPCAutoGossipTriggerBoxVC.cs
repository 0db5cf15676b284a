/*
 * Shows the NPC's name label while the player's trigger box is inside this collider, and plays an
 * automatic gossip bark when the dialogue database holds a conversation titled "GossipAuto/" plus
 * the NPC's name that has a currently valid entry. Whether that conversation exists and whether it
 * has a valid entry are both cached in flag pairs. Reset, run on every OnEnable, clears both
 * caches. Event subscriptions clear only the validity cache. Initialize must run before trigger
 * entries do anything beyond recording player presence; it subscribes once and looks up the name
 * label's Canvas.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using uFrame.MVVM.Services;
using uFrame.Kernel;
using UniRx;

namespace Welravia {
    public class BaseNPCAutoGossipTriggerBoxVC : BaseNPCAutoGossipTriggerBoxVCBase {

        /// <summary>
        /// Parent transform cached in Awake and sent as the speaker of the gossip command.
        /// </summary>
        private Transform _trParent;
        /// <summary>
        /// Holds the title only when the conversation exists and is null otherwise, so
        /// StartAutoGossip is reached only after the validity check has set it.
        /// </summary>
        private string _autoGossipEventName;
        private bool _isPlayerInTriggerBox;
        private bool _isInitialized;

        /// <summary>
        /// Each cached result pairs with a "Checked" flag; while the flag is true the stored result
        /// is returned without asking the dialogue database again.
        /// </summary>
        private bool _hasVaildAutoGossipEvent;
        private bool _hasAutoGossipEvent;
        private bool _isHasAutoGossipEventChecked;
        private bool _isHasValidAutoGossipEventChecked;

        private Canvas _canvasNameUI;
        /// <summary>
        /// One sequential history per component, so it persists between triggers and the bark order
        /// carries on instead of starting over each time.
        /// </summary>
        private BarkHistory _autoGossipBarkHistory = new BarkHistory(BarkOrder.Sequential);
        private BaseNPCView _baseNPCView;

        public BaseNPCAutoGossipTriggerBoxVC() {
        }

        public override void Awake() {
            base.Awake();
            View = transform.GetComponentInParent<BaseObjectView>();
            if (View == null) Debug.LogError("Could not find BaseObjectView in parent");
            // Null when the parent view is not a BaseNPCView, and SubscribeEvent and
            // StartAutoGossip both dereference it.
            _baseNPCView = View as BaseNPCView;
            _trParent = transform.parent;
        }

        private void OnEnable() {
            // A re-enabled object forgets any player presence and looks both conversation checks
            // up again.
            Reset();
        }
        private void OnTriggerEnter2D(Collider2D col) {
            // Presence is recorded before the initialization guard, so an entry that happens
            // before Initialize is still honoured when Initialize calls CheckAndShowName.
            if (col.CompareTag("PlayerTriggerBox")) {
                _isPlayerInTriggerBox = true;
            }
            if (_isInitialized == false) return;

            if (MMTools.GameManager.GameStatus == GameStatus.Normal) {
                CheckAndShowName();
                if (HasValidAutoGossipConversation()) {
                    StartAutoGossip();
                }
            }
        }
        private void OnTriggerExit2D(Collider2D col) {
            if (col.CompareTag("PlayerTriggerBox")) {
                _isPlayerInTriggerBox = false;
                // The label is hidden on exit whatever the game status.
                BaseNPC.TextName.enabled = false;
            }
        }

        /// <summary>
        /// Can be called repeatedly: subscriptions and the Canvas lookup happen only on the first
        /// call, while the name check runs every time. Requires BaseNPC.TextName to have a parent
        /// carrying a Canvas.
        /// </summary>
        public void Initialize() {
            Debug.Log("Initialize. _isInitialized : " + _isInitialized, transform.parent.gameObject);
            if (_isInitialized == false) {
                SubscribeEvent();

                _canvasNameUI = BaseNPC.TextName.transform.parent.GetComponent<Canvas>();

                _isInitialized = true;
            }
            CheckAndShowName();
        }
        public void Reset() {
            _isPlayerInTriggerBox = false;
            _isHasAutoGossipEventChecked = false;

            ResetAtEventConditionChanged();
        }
        /// <summary>
        /// Clears only validity, because the events that call this can change entry conditions but
        /// not which conversation titles exist.
        /// </summary>
        private void ResetAtEventConditionChanged() {
            _isHasValidAutoGossipEventChecked = false;
        }
        private void CheckAndShowName() {
            if (_isPlayerInTriggerBox && MMTools.GameManager.GameStatus == GameStatus.Normal) {
                BaseNPC.TextName.enabled = true;
                _canvasNameUI.sortingLayerName = "InGameUI";
                // Invoked by method name as a string, so renaming ChangeSoringLayerToDefault stops
                // the label from returning to "Default" without any compile error.
                Invoke("ChangeSoringLayerToDefault", 4f);
            }
            else {
                BaseNPC.TextName.enabled = false;
            }
        }
        private void ChangeSoringLayerToDefault() {
            _canvasNameUI.sortingLayerName = "Default";
        }
        /// <summary>
        /// The title is built from the NPC name, e.g. an NPC named "Baker" looks up
        /// "GossipAuto/Baker". The result stays cached until Reset.
        /// </summary>
        private bool HasAutoGossipConversation() {
            Debug.Log("[HasAutoGossipConversation]", transform.parent.gameObject);
            if (_isHasAutoGossipEventChecked == false) {
                var eventName = "GossipAuto/" + BaseNPC.Name;
                Debug.Log("eventName : " + eventName);
                _hasAutoGossipEvent = DialogueManager.MasterDatabase.GetConversation(eventName) != null;
                if (_hasAutoGossipEvent == true) {
                    _autoGossipEventName = eventName;
                }
                else {
                    _autoGossipEventName = null;
                }
                _isHasAutoGossipEventChecked = true;
            }
            Debug.Log("HasAutoGossipEvent : " + _hasAutoGossipEvent);

            return _hasAutoGossipEvent;
        }
        /// <summary>
        /// When no conversation exists, the result is forced to false without setting the validity
        /// flag. Otherwise the dialogue manager's entry check runs once per condition change.
        /// </summary>
        private bool HasValidAutoGossipConversation() {
            Debug.Log("[HasValidAutoGossipConversation]", transform.parent.gameObject);
            if (HasAutoGossipConversation() == true) {
                if (_isHasValidAutoGossipEventChecked == false) {
                    _hasVaildAutoGossipEvent = DialogueManager.ConversationHasValidEntry(_autoGossipEventName);
                    _isHasValidAutoGossipEventChecked = true;
                }
            }
            else {
                _hasVaildAutoGossipEvent = false;
            }
            Debug.Log("HasValidAutoGossipEvent : " + _hasVaildAutoGossipEvent);

            return _hasVaildAutoGossipEvent;
        }
        private void StartAutoGossip() {
            Debug.LogFormat("[StartAutoGossip]", transform.parent.gameObject);
            _baseNPCView.Publish(new StartNPCGossipCommand() {
                conversationTitle = _autoGossipEventName,
                speaker = _trParent,
                barkHistory = _autoGossipBarkHistory
            });
        }
        private void SubscribeEvent() {
            // Each subscription is disposed with the view, and the guard in Initialize keeps them
            // from being added twice.
            _baseNPCView.OnEvent<ChapterDirectionEndEvent>().Subscribe(_ => {
                ResetAtEventConditionChanged();
            }).DisposeWith(_baseNPCView);

            _baseNPCView.OnEvent<ResetAllDataEvent>().Where(a => _baseNPCView.isObjectInUse && a.State == ResetAllDataEventState.Ready).Subscribe(_ => {
                ResetAtEventConditionChanged();
            }).DisposeWith(_baseNPCView);

            _baseNPCView.OnEvent<ConversationEvent>().Where(a => a.State == ConversationEventState.End && _baseNPCView.isObjectInUse && a.ConversationInfo.IsEvent()).Subscribe(_ => {
                ResetAtEventConditionChanged();
            }).DisposeWith(_baseNPCView);

            // Entering Event or Minigame status hides the label, and returning to Normal runs the
            // presence check again to restore it.
            _baseNPCView.OnEvent<GameStatusChangedEvent>().Where(a => _baseNPCView.isObjectInUse && (a.Status == GameStatus.Event || a.Status == GameStatus.Minigame)).Subscribe(_ => {
                BaseNPC.TextName.enabled = false;
            } ).DisposeWith(_baseNPCView);
            _baseNPCView.OnEvent<GameStatusChangedEvent>().Where(a => _baseNPCView.isObjectInUse && a.Status == GameStatus.Normal).Subscribe(_ => {
                CheckAndShowName();
            } ).DisposeWith(_baseNPCView);

            // Only debug builds listen for condition data changed from debug tools.
            if (Debug.isDebugBuild == true) {
                _baseNPCView.OnEvent<EventConditionDataChangedFromDebugEvent>().Where(_ => _baseNPCView.isObjectInUse).Subscribe(_ => {
                    ResetAtEventConditionChanged();
                }).DisposeWith(_baseNPCView);
            }
        }
    }
}
