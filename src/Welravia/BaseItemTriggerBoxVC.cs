/*
 * Manages the interaction icon and conversation launch for an item while the player's trigger box
 * is inside it. Awake binds the parent item view, the sibling TriggerIcon object and a
 * BoxCollider2D. Initialize subscribes once to view events and then refreshes the icon. The icon
 * appears only when CanShowTriggerIcon passes. That check runs HasValidConversation, which caches
 * the titles that exist for the item, publishes a lookup command, and on success builds the action
 * the icon runs. Status changes, conversation ends, selected store purchases, debug changes and
 * bark start/end events either clear the validity cache or re-evaluate the icon.
 */
using System;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

namespace Welravia
{
    public class BaseItemTriggerBoxVC : BaseItemTriggerBoxVCBase, IConversationTrigger
    {
        /// <summary>
        /// Fetched or added in Awake, so it is present even if the prefab lacks one.
        /// </summary>
        [HideInInspector] public BoxCollider2D boxCollider2D;
        public TriggerBoxOffsetInfo[] triggerBoxOffsetInfos;
        public ConversationInfo ConversationInfo { get; set; }

        /// <summary>
        /// The item's parent object. Gossip commands use it as the speaker or listener.
        /// </summary>
        private Transform _trParent;
        private Transform _triggerIcon;
        private TriggerIconNewVC _triggerIconVC;
        private bool _isPlayerInTriggerBox;
        private bool _isInitialized;
        /// <summary>
        /// Set while a bark is running with the player inside. It keeps the icon hidden until the
        /// bark ends.
        /// </summary>
        private bool _isObjectGossiping;
        private bool _didCheckConversationExists;
        private bool _isHasValidEventChecked;
        /// <summary>
        /// Comma-joined conversation titles found for this item. HasConversation caches it until
        /// Reset clears _didCheckConversationExists.
        /// </summary>
        private string _availableConversationList;
        /// <summary>
        /// Built by SetValidConversationAction and handed to the trigger icon as its callback.
        /// </summary>
        private UnityAction _actionValidConversation;
        private BaseItemView _baseItemView;
        /// <summary>
        /// Used for player-spoken gossip. Each history keeps its own sequential position, so
        /// repeated touches advance through bark lines independently per kind.
        /// </summary>
        private BarkHistory _objectGossipBarkHistory = new BarkHistory(BarkOrder.Sequential);
        private BarkHistory _gossipTouchBarkHistory = new BarkHistory(BarkOrder.Sequential);

        public override void Awake()
        {
            base.Awake();

            View = gameObject.transform.GetComponentInParent<BaseItemView>();
            if (View == null)
            {
                Debug.LogErrorFormat("Could not find BaseItemView in parent : {0}", transform.parent.name);
            }
            _baseItemView = View as BaseItemView;

            _trParent = transform.parent;
            // Assumes a child named TriggerIcon under the parent that carries TriggerIconNewVC;
            // the icon calls throughout this class depend on it.
            _triggerIcon = transform.parent.Find("TriggerIcon");
            _triggerIconVC = _triggerIcon.GetComponent<TriggerIconNewVC>();
            boxCollider2D = this.transform.GetOrAddComponent<BoxCollider2D>();
        }

        public void Initialize()
        {
            Debug.Log("Initialize. _isInitialized : " + _isInitialized, transform.parent.gameObject);

            // Subscriptions are added once, but the icon is refreshed on every call, so a player
            // already inside sees the correct state.
            if (!_isInitialized)
            {
                SubscribeEvent();
                _isInitialized = true;
            }

            CheckAndSetTriggerIconActive();
        }

        private void SubscribeEvent()
        {
            // With no conversations for this item nothing is subscribed, so status changes and
            // purchases never touch its icon.
            if (HasConversation())
            {
                _baseItemView
                    .OnEvent<ChapterDirectionEndEvent>()
                    .Subscribe(_ =>
                    {
                        ResetAtConversationConditionChanged();
                    }).DisposeWith(_baseItemView);

                _baseItemView
                    .OnEvent<ResetAllDataEvent>()
                    .Where(a => a.State == ResetAllDataEventState.Ready)
                    .Where(_ => _baseItemView.isObjectInUse)
                    .Subscribe(_ =>
                    {
                        ResetAtConversationConditionChanged();
                    }).DisposeWith(_baseItemView);

                // Returning to Normal status re-shows the icon, but only for the player currently
                // inside.
                _baseItemView
                    .OnEvent<GameStatusChangedEvent>()
                    .Where(a => a.Status == GameStatus.Normal)
                    .Where(_ => _baseItemView.isObjectInUse)
                    .Where(_ => _isPlayerInTriggerBox)
                    .Subscribe(_ =>
                    {
                        CheckAndSetTriggerIconActive();
                    }).DisposeWith(_baseItemView);

                // Any non-Normal status hides the icon without clearing the validity cache.
                _baseItemView
                    .OnEvent<GameStatusChangedEvent>()
                    .Where(a => a.Status != GameStatus.Normal)
                    .Where(_ => _baseItemView.isObjectInUse)
                    .Where(_ => _isPlayerInTriggerBox)
                    .Subscribe(_ =>
                    {
                        _triggerIconVC.SetTriggerIconActive(false);
                    }).DisposeWith(_baseItemView);

                _baseItemView
                    .OnEvent<ConversationEvent>()
                    .Where(a => a.State == ConversationEventState.End)
                    .Where(_ => _baseItemView.isObjectInUse)
                    .Where(a => a.ConversationInfo.IsEvent())
                    .Subscribe(_ =>
                    {
                        ResetAtConversationConditionChanged();
                    }).DisposeWith(_baseItemView);

                // A purchase of one of the four listed store product IDs may change which
                // conversation is valid. It clears the cache and re-evaluates the icon
                // immediately.
                _baseItemView
                    .OnEvent<IAPHelper.PurchasedStorePackageProductEvent>()
                    .Where(a =>
                    {
                        return string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.package1") ||
                               string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.package1dc") ||
                               string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.storypackage") ||
                               string.Equals(a.storeProductID, "dorvivex.jekyllandhyde.storypackagedc");
                    })
                    .Subscribe(_ =>
                    {
                        ResetAtConversationConditionChanged();
                        CheckAndSetTriggerIconActive();
                    }).DisposeWith(_baseItemView);

                if (Debug.isDebugBuild)
                {
                    _baseItemView
                        .OnEvent<EventConditionDataChangedFromDebugEvent>()
                        .Where(_ => _baseItemView.isObjectInUse)
                        .Subscribe(_ =>
                        {
                            ResetAtConversationConditionChanged();
                            CheckAndSetTriggerIconActive();
                        }).DisposeWith(_baseItemView);
                }
            }
        }

        private void Reset()
        {
            Debug.Log("Reset", transform.parent.gameObject);
            _isPlayerInTriggerBox = false;
            // Forces the title list to be rebuilt on the next HasConversation, in addition to
            // clearing the validity cache.
            _didCheckConversationExists = false;
            ResetAtConversationConditionChanged();
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            if (col.CompareTag("PlayerTriggerBox"))
            {
                _isPlayerInTriggerBox = true;
            }

            Debug.LogFormat(transform.parent.gameObject, "_isPlayerInTriggerBox : {0}, _isHasValidEventChecked : {1}", _isPlayerInTriggerBox, _isHasValidEventChecked);

            if (!_isInitialized)
            {
                return;
            }
            // Runs on any collider entry after initialization. The stored flag, not the entering
            // collider, decides whether the icon shows.
            CheckAndSetTriggerIconActive();
        }

        private void OnTriggerExit2D(Collider2D col)
        {
            if (col.CompareTag("PlayerTriggerBox"))
            {
                _isPlayerInTriggerBox = false;
                // Leaving hides the icon at once without touching the validity cache.
                _triggerIconVC.SetTriggerIconActive(false);
            }
        }

        public void CheckAndSetTriggerIconActive()
        {
            if (CanShowTriggerIcon())
            {
              Debug.Log("can active trigger icon", transform.parent.gameObject);
              // The icon is set up again with the current info and action even though
              // HasValidConversation may already have done so.
              _triggerIconVC.SetupTriggerIcon(ConversationInfo, _actionValidConversation);
              _triggerIconVC.SetTriggerIconActive(true);
            }
            else
            {
              Debug.Log("can't active trigger icon", transform.parent.gameObject);
              _triggerIconVC.SetTriggerIconActive(false);
            }
        }

        private bool CanShowTriggerIcon()
        {
            // The conditions short-circuit in order, so the lookup in HasValidConversation only
            // runs when the first three pass.
            return MMTools.GameManager.GameStatus == GameStatus.Normal // GameStatus must be Normal
               && _isPlayerInTriggerBox // player must be in triggerbox
               && !_isObjectGossiping // gossip must be none
               && HasValidConversation(); // must have valid conversation
        }

        private bool HasConversation()
        {
            if (!_didCheckConversationExists)
            {
                _availableConversationList = GetAvailableConversationList();
                _didCheckConversationExists = true;
            }

            return !string.IsNullOrEmpty(_availableConversationList);
        }

        public bool HasValidConversation()
        {
            if (HasConversation())
            {
                Debug.Log("Has availableConversationList : " + _availableConversationList, transform.parent.gameObject);

                // The lookup is published once per reset cycle. The result is read immediately
                // after Publish returns, so it only counts if ConversationInfo was set during the
                // publish.
                if (!_isHasValidEventChecked)
                {
                    _baseItemView.Publish(new FindValidConversationCommand
                    {
                        AvailableConversationList = _availableConversationList,
                        Sender = this
                    });

                    if (ConversationInfo != null)
                    {
                        Debug.Log("Found valid conversation : " + ConversationInfo.Name, transform.parent.gameObject);
                        // Builds the action from this specific info, and SetupTriggerIcon wires it
                        // to the icon.
                        SetValidConversationAction(ConversationInfo);
                        _triggerIconVC.SetupTriggerIcon(ConversationInfo, _actionValidConversation);
                    }
                    else
                    {
                        Debug.Log("Did not find valid conversation", transform.parent.gameObject);
                    }

                    // Marked checked even when nothing was found, so no new lookup happens until a
                    // reset clears the flag.
                    _isHasValidEventChecked = true;
                }
                else
                {
                    Debug.Log("Has already checked valid event", transform.parent.gameObject);
                }
            }
            else
            {
                Debug.Log("Has not conversation", transform.parent.gameObject);
                // Clears any earlier result when the item has no conversations.
                ConversationInfo = null;
            }

            return ConversationInfo != null;
        }

        private void ResetAtConversationConditionChanged()
        {
            _isHasValidEventChecked = false;
            ConversationInfo = null;
        }

        private string GetAvailableConversationList()
        {
            var availableConversationList = new List<string>();
            Conversation conversation;

            // Titles are probed in a fixed order: Action, Minigame, Quest, Direction, GossipTouch,
            // then GossipTouchPlayer.
            conversation = DialogueManager.MasterDatabase.GetConversation("Action/" + BaseItem.Name);
            if (conversation != null)
            {
                availableConversationList.Add("Action/" + BaseItem.Name);
            }

            conversation = DialogueManager.MasterDatabase.GetConversation("Minigame/" + BaseItem.Name);
            if (conversation != null)
            {
                availableConversationList.Add("Minigame/" + BaseItem.Name);
            }

            conversation = DialogueManager.MasterDatabase.GetConversation("Quest/" + BaseItem.Name);
            if (conversation != null)
            {
                availableConversationList.Add("Quest/" + BaseItem.Name);
            }

            conversation = DialogueManager.MasterDatabase.GetConversation("Direction/" + BaseItem.Name);
            if (conversation != null)
            {
                availableConversationList.Add("Direction/" + BaseItem.Name);
            }

            conversation = DialogueManager.MasterDatabase.GetConversation("GossipTouch/" + BaseItem.Name);
            if (conversation != null)
            {
                availableConversationList.Add("GossipTouch/" + BaseItem.Name);
            }

            conversation = DialogueManager.MasterDatabase.GetConversation("GossipTouchPlayer/" + BaseItem.Name);
            if (conversation != null)
            {
                availableConversationList.Add("GossipTouchPlayer/" + BaseItem.Name);
            }

            // Example: for an item named X with only Action and GossipTouch conversations, the
            // result is "Action/X,GossipTouch/X". No matches gives an empty string.
            return string.Join(",", availableConversationList.ToArray());
        }

        private void SetValidConversationAction(ConversationInfo conversationInfo)
        {
            // The lambda captures the parameter, not the property. Clearing ConversationInfo later
            // does not change which conversation this action starts.
            _actionValidConversation = () =>
            {
                StartConversation(conversationInfo);
            };
        }

        /// <summary>
        /// Starts Conversation as event by conversation title.
        /// </summary>
        private void StartConversation(ConversationInfo conversationInfo)
        {
            Debug.Log("StartConversation : " + conversationInfo.Name, transform.parent.gameObject);

            // Dispatch by type: player gossip uses the player as speaker and this item as
            // listener, item gossip uses the item as speaker, Action uses its own command, and
            // every other type is started as an event.
            if (conversationInfo.Type == ConversationType.GossipTouchPlayer)
            {
                _baseItemView.Publish(new StartPlayerGossipCommand
                {
                    conversationTitle = conversationInfo.Name,
                    speaker = MMTools.Player.transform,
                    listener = _trParent,
                    barkHistory = _objectGossipBarkHistory
                });
            }
            else if (conversationInfo.Type == ConversationType.GossipTouch)
            {
                _baseItemView.Publish(new StartNPCGossipCommand
                {
                    conversationTitle = conversationInfo.Name,
                    speaker = _trParent,
                    barkHistory = _gossipTouchBarkHistory
                });
            }
            else if (conversationInfo.Type == ConversationType.Action)
            {
                _baseItemView.Publish(new StartActionConversationCommand
                {
                    ConversationInfo = conversationInfo
                });
            }
            else
            {
                _baseItemView.Publish(new StartEventCommand
                {
                    ConversationInfo = conversationInfo
                });
            }
        }

        private void OnBarkStart(Transform actor)
        {
            Debug.Log("OnBarkStart", transform.parent.gameObject);
            // A bark only counts as gossip here while the player is inside, and it hides the icon
            // through CanShowTriggerIcon.
            if (_isPlayerInTriggerBox)
            {
                _isObjectGossiping = true;
                CheckAndSetTriggerIconActive();
            }
        }

        private void OnBarkEnd(Transform actor)
        {
            Debug.Log("OnBarkEnd", transform.parent.gameObject);
            // Re-evaluates the icon only if a bark start had set the flag.
            if (_isObjectGossiping)
            {
                _isObjectGossiping = false;
                CheckAndSetTriggerIconActive();
            }
        }
    }
}
