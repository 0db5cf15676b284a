/*
 * Controls the interaction icon over an NPC. While the player's trigger box is inside this
 * collider and the game status is Normal, it collects the NPC's existing conversation titles into
 * a comma-separated list. It then publishes FindValidConversationCommand with itself as Sender and
 * reads ConversationInfo straight afterwards, so a handler must set that property before Publish
 * returns. A found conversation gives the icon an action that turns the player toward the NPC and
 * starts a gossip bark, an action conversation or an event, depending on type. The title list is
 * cached until Reset. The validity result is cleared by subscribed events, and a touch gossip bark
 * hides the icon while it plays.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using uFrame.MVVM.Services;
using uFrame.Kernel;
using UniRx;

namespace Welravia {
    public class BaseNPCTriggerBoxVC : BaseNPCTriggerBoxVCBase
                                     , IConversationTrigger {

        public TriggerBoxOffsetInfo[] triggerBoxOffsetInfos;
        [HideInInspector]
        public BoxCollider2D boxCollider2D;
        private TriggerIconNewVC _triggerIconVC;

        private bool _isPlayerInTriggerBox;
        private bool _isInitialized;
        /// <summary>
        /// True from bark start to bark end while the player was inside; CanShowTriggerIcon keeps
        /// the icon hidden meanwhile.
        /// </summary>
        private bool _isTouchGossiping;
        private BarkHistory _gossipTouchBarkHistory = new BarkHistory(BarkOrder.Sequential);

        private bool _didCheckConversationExists;
        private bool _didCheckValidConversationExists;
        /// <summary>
        /// Comma-joined titles. It is null when the NPC is not an actor in the database and empty
        /// when none of the titles exist; HasConversation treats both as no conversation.
        /// </summary>
        private string _availableConversationList;
        private UnityEngine.Events.UnityAction _actionValidConversation;
        private BaseNPCView _baseNPCView;

        /// <summary>
        /// Result slot for the valid conversation; null means none, and
        /// ResetAtConversationConditionChanged clears it.
        /// </summary>
        public ConversationInfo ConversationInfo { get; set; }

        public BaseNPCTriggerBoxVC() {
        }

        public override void Awake() {
            base.Awake();
            View = transform.GetComponentInParent<BaseNPCView>();
            if (View == null) Debug.LogError("Could not find BaseNPCView in parent");
            _baseNPCView = View as BaseNPCView;

            // Requires a sibling named "TriggerIcon" carrying TriggerIconNewVC; Find returns null
            // without one, and the GetComponent call then throws.
            var trIcon = transform.parent.Find("TriggerIcon");
            _triggerIconVC = trIcon.GetComponent<TriggerIconNewVC>();
            boxCollider2D = transform.GetOrAddComponent<BoxCollider2D>();
        }
        public void Initialize() {
            Debug.Log("Initialize. _isInitialized : " + _isInitialized, transform.parent.gameObject);
            if (_isInitialized == false) {
                SubscribeEvent();

                _isInitialized = true;
            }
            CheckAndSetTriggerIconActive();
        }
        private void SubscribeEvent() {
            _baseNPCView.OnEvent<ChapterDirectionEndEvent>().Subscribe(_ => {
                ResetAtConversationConditionChanged();
            }).DisposeWith(_baseNPCView);

            _baseNPCView.OnEvent<ResetAllDataEvent>().Where(a => a.State == ResetAllDataEventState.Ready).Where(_ => _baseNPCView.isObjectInUse).Subscribe(_ => {
                ResetAtConversationConditionChanged();
            }).DisposeWith(_baseNPCView);

            // The icon handlers react only while the player is inside, so status changes elsewhere
            // leave the icon alone.
            _baseNPCView.OnEvent<GameStatusChangedEvent>().Where(a => a.Status == GameStatus.Normal).Where(_ => _baseNPCView.isObjectInUse).Where(_ => _isPlayerInTriggerBox).Subscribe(_ => {
                CheckAndSetTriggerIconActive();
            }).DisposeWith(_baseNPCView);
            _baseNPCView.OnEvent<GameStatusChangedEvent>().Where(a => !(a.Status == GameStatus.Normal)).Where(_ => _baseNPCView.isObjectInUse).Where(_ => _isPlayerInTriggerBox).Subscribe(_ => {
                _triggerIconVC.SetTriggerIconActive(active: false, activeLoading: false);
            }).DisposeWith(_baseNPCView);

            _baseNPCView.OnEvent<ConversationEvent>().Where(a => a.State == ConversationEventState.End).Where(_ => _baseNPCView.isObjectInUse).Where(a => a.ConversationInfo.IsEvent()).Subscribe(_ => {
                ResetAtConversationConditionChanged();
            }).DisposeWith(_baseNPCView);
            
            // A purchase of any of the four listed store products clears the cached validity and
            // re-evaluates the icon at once.
            _baseNPCView.OnEvent<IAPHelper.PurchasedStorePackageProductEvent>().Where(a => string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.package1") || string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.package1dc") || string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.storypackage") || string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.storypackagedc")).Subscribe(_ => {
                ResetAtConversationConditionChanged();
                CheckAndSetTriggerIconActive();
            }).DisposeWith(_baseNPCView);

            if (Debug.isDebugBuild == true) {
                _baseNPCView.OnEvent<EventConditionDataChangedFromDebugEvent>().Where(_ => _baseNPCView.isObjectInUse).Subscribe(_ => {
                    ResetAtConversationConditionChanged();
                    CheckAndSetTriggerIconActive();
                }).DisposeWith(_baseNPCView);
            }
        }
        /// <summary>
        /// Unlike a condition change, this also drops the cached title list, so the database is
        /// queried again.
        /// </summary>
        public void Reset() {
            Debug.Log("Reset", transform.parent.gameObject);
            _isPlayerInTriggerBox = false;
            _didCheckConversationExists = false;

            ResetAtConversationConditionChanged();
        }
        private void OnTriggerEnter2D(Collider2D col) {
            if (col.CompareTag("PlayerTriggerBox")) {
                _isPlayerInTriggerBox = true;
            }
            if (_isInitialized == false) return;
            // Player presence is recorded above even before initialization, but the icon is only
            // evaluated afterwards.
            CheckAndSetTriggerIconActive();
        }
        private void OnTriggerExit2D(Collider2D col) {
            if (col.CompareTag("PlayerTriggerBox")) {
                _isPlayerInTriggerBox = false;
                _triggerIconVC.SetTriggerIconActive(active: false, activeLoading: false);
            }
        }

        public void CheckAndSetTriggerIconActive() {
            if (CanShowTriggerIcon() == true) {
                Debug.Log("can active trigger icon", transform.parent.gameObject);
                _triggerIconVC.SetupTriggerIcon(this.ConversationInfo, _actionValidConversation);
                _triggerIconVC.SetTriggerIconActive(active: true, activeLoading: false);
            }
            else {
                Debug.Log("can't active trigger icon", transform.parent.gameObject);
                _triggerIconVC.SetTriggerIconActive(active: false, activeLoading: false);
            }
        }

        private bool CanShowTriggerIcon() {
            // The && operators short-circuit, and HasValidConversation comes last. The database
            // lookup and command publish therefore happen only when the player is inside, the
            // status is Normal and no touch gossip is running.
            return _isPlayerInTriggerBox && MMTools.GameManager.GameStatus == GameStatus.Normal && _isTouchGossiping == false && HasValidConversation();
        }

        private bool HasConversation() {
            if (_didCheckConversationExists == false) {
                _availableConversationList = GetAvailableConverastionList();
                _didCheckConversationExists = true;
            }
            return string.IsNullOrEmpty(_availableConversationList) == false;
        }
        public bool HasValidConversation() {
            // Trace: after a condition change the list is cached, so the command is published
            // again. If the handler sets ConversationInfo, the click action is rebuilt and handed
            // to the icon. The flag is set either way, so an unsuccessful search is not repeated
            // until the next reset.
            if (HasConversation() == true) {
                Debug.Log("Has availableConversationList : " + _availableConversationList, transform.parent.gameObject);
                if (_didCheckValidConversationExists == false) {//_availableConversationList를 바꾸는 event 발생시 이것을 다시 false로 함
                    _baseNPCView.Publish(new FindValidConversationCommand() {
                        AvailableConversationList = _availableConversationList,
                        Sender = this
                    });
                    if (ConversationInfo != null) {
                        Debug.Log("Found valid conversation : " + ConversationInfo.Name, transform.parent.gameObject);
                        SetValidConversationAction(ConversationInfo);
                        _triggerIconVC.SetupTriggerIcon(ConversationInfo, _actionValidConversation);
                    }
                    else {
                        Debug.Log("Did not find valid conversation", transform.parent.gameObject);
                    }
                    _didCheckValidConversationExists = true;
                }
                else {
                    Debug.Log("Has already checked valid event", transform.parent.gameObject);
                }
            }
            else {
                Debug.Log("Has not conversation", transform.parent.gameObject);
                // Keeps the result consistent with an empty list, so the method returns false.
                ConversationInfo = null;
            }
            return ConversationInfo != null;
        }
        /// <summary>
        /// Keeps the title list, since these events alter conditions, not which conversations
        /// exist.
        /// </summary>
        private void ResetAtConversationConditionChanged() {
            _didCheckValidConversationExists = false;
            ConversationInfo = null;
        }
        /// <summary>
        /// The order is fixed: Action, Minigame, Quest, Direction, GossipTouch. For example, an NPC
        /// "Baker" with Quest and GossipTouch conversations yields "Quest/Baker,GossipTouch/Baker".
        /// </summary>
        private string GetAvailableConverastionList() {
            var list = new System.Collections.Generic.List<string>();
            var npc = DialogueManager.MasterDatabase.GetActor(BaseNPC.Name);
            if (npc == null) {
                Debug.LogWarning("Could not find this actor in dialogue database");
                return null;
            }
            if (DialogueManager.MasterDatabase.GetConversation("Action/" + BaseNPC.Name) != null) {
                list.Add("Action/" + BaseNPC.Name);
            }
            if (DialogueManager.MasterDatabase.GetConversation("Minigame/" + BaseNPC.Name) != null) {
                list.Add("Minigame/" + BaseNPC.Name);
            }
            if (DialogueManager.MasterDatabase.GetConversation("Quest/" + BaseNPC.Name) != null) {
                list.Add("Quest/" + BaseNPC.Name);
            }
            if (DialogueManager.MasterDatabase.GetConversation("Direction/" + BaseNPC.Name) != null) {
                list.Add("Direction/" + BaseNPC.Name);
            }
            if (DialogueManager.MasterDatabase.GetConversation("GossipTouch/" + BaseNPC.Name) != null) {
                list.Add("GossipTouch/" + BaseNPC.Name);
            }
            return string.Join(",", list.ToArray());
        }
        private void SetValidConversationAction(ConversationInfo conversationInfo) {
            // The lambda captures the argument rather than the property, so clearing
            // ConversationInfo later does not change what an already built action starts.
            _actionValidConversation = () => {
                // The look-at coroutine starts on this component, and the conversation command is
                // published right away without waiting for the turn to finish.
                StartCoroutine(MMTools.Player.LookAt(transform));
                StartConversation(conversationInfo);
            };
        }
        private void StartConversation(ConversationInfo conversationInfo) {
            Debug.Log("StartConversation : " + conversationInfo.Name);
            // GossipTouch plays as a bark with this component's own sequential history, and Action
            // gets its own command. Any other type, including types not listed here, goes to
            // StartEventCommand.
            if (conversationInfo.Type == ConversationType.GossipTouch) {
                _baseNPCView.Publish<StartNPCGossipCommand>(new StartNPCGossipCommand() {
                    conversationTitle = conversationInfo.Name,
                    speaker = transform.parent,
                    barkHistory = _gossipTouchBarkHistory
                });
            }
            else if(conversationInfo.Type == ConversationType.Action) {
                _baseNPCView.Publish(new StartActionConversationCommand() {
                    ConversationInfo = conversationInfo
                });
            }
            else {
                _baseNPCView.Publish(new StartEventCommand() {
                    ConversationInfo = conversationInfo
                });
            }

        }

        /// <summary>
        /// Named after the Dialogue System's bark start message. It marks touch gossip only if the
        /// player is inside, turns the NPC toward the player and hides the icon through the
        /// re-check.
        /// </summary>
        private void OnBarkStart(Transform actor) {
            Debug.Log("OnBarkStart");
            if (_isPlayerInTriggerBox) {
                _isTouchGossiping = true;
                StartCoroutine(_baseNPCView.LookAt(MMTools.Player.transform));
                CheckAndSetTriggerIconActive();
            }
        }
        private void OnBarkEnd(Transform actor) {
            Debug.Log("OnBarkEnd");
            // The flag check makes an end without a matching start do nothing, and clearing it
            // lets the icon show again.
            if (_isTouchGossiping) {
                _isTouchGossiping = false;
                CheckAndSetTriggerIconActive();
            }
        }
    }
}
