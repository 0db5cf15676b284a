/*
 * Starts an event conversation when the player's trigger box enters a tile's collider, but only in
 * normal game status and only once a valid conversation has been found. Awake binds the parent
 * tile view. Initialize subscribes once to that view's events. The enter callback then asks
 * HasValidEvent, which builds and caches the conversation titles that exist for this tile, then
 * publishes a lookup command and reads ConversationInfo back. The validity result stays cached
 * until a chapter direction end, a ready reset-all-data, an event conversation end or a debug
 * condition change clears it.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using PixelCrushers.DialogueSystem;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class BaseEventTileTriggerBoxVC : BaseEventTileTriggerBoxVCBase, IConversationTrigger
    {
        /// <summary>
        /// Read back right after FindValidConversationCommand is published with this component as
        /// Sender. Null means no valid conversation, and it is set back to null whenever the
        /// validity cache is cleared.
        /// </summary>
        public ConversationInfo ConversationInfo { get; set; }

        private bool _isPlayerInTriggerBox;
        private bool _isInitialized;
        /// <summary>
        /// Comma-joined conversation titles found for this tile. HasEvent caches it until Reset
        /// clears _isHasEventChecked, and it is an empty string when none exist.
        /// </summary>
        private string _availableConversationList;
        private bool _isHasEventChecked;
        private bool _isHasValidEventChecked;
        private BaseEventTileView _baseEventTileView;

        public override void Awake()
        {
            base.Awake();

            // The tile view sits on a parent object, and every subscription and published command
            // in this component goes through the reference cast from it below.
            View = gameObject.transform.GetComponentInParent<BaseEventTileView>();

            if (View == null)
            {
                Debug.LogError(String.Format("Could not find BaseEventTileView in parent"));
            }
            this._baseEventTileView = View as BaseEventTileView;
        }

        public void Initialize()
        {
            Debug.Log("[Initialize]", transform.parent.gameObject);

            // Keeps SubscribeEvent to a single run, so repeated Initialize calls do not stack
            // duplicate subscriptions.
            if (!_isInitialized)
            {
                Debug.Log("_isInitialized == false", transform.parent.gameObject);
                SubscribeEvent();
                _isInitialized = true;
            }
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            Debug.Log("[OnTriggerEnter2D]", transform.parent.gameObject);
            if (col.CompareTag("PlayerTriggerBox"))
            {
                // Presence is recorded even before initialization. A conversation is only
                // attempted on an entry that happens after Initialize, because Initialize itself
                // does not re-check.
                _isPlayerInTriggerBox = true;
            }

            if (!_isInitialized)
            {
                return;
            }

            // The check reads the stored flag rather than the entering collider. So another
            // collider entering while the player is still inside also reaches it, and
            // HasValidEvent runs last so its lookup is skipped when the earlier conditions fail.
            if (_isPlayerInTriggerBox && MMTools.GameManager.GameStatus == GameStatus.Normal && HasValidEvent())
            {
                StartConversation(ConversationInfo);
            }
        }

        private void OnTriggerExit2D(Collider2D col)
        {
            Debug.Log("[OnTriggerExit2D]", transform.parent.gameObject);
            if (col.CompareTag("PlayerTriggerBox"))
            {
                _isPlayerInTriggerBox = false;
            }
        }

        private void SubscribeEvent()
        {
            // When the tile has no conversations nothing is subscribed. The validity cache is then
            // only cleared through Reset.
            if (HasEvent())
            {
                _baseEventTileView
                    .OnEvent<ChapterDirectionEndEvent>()
                    .Subscribe(_ =>
                    {
                        ResetAtEventConditionChanged();
                    }).DisposeWith(_baseEventTileView);

                // Only reacts while the tile object is in use and the reset has reached its Ready
                // state.
                _baseEventTileView
                    .OnEvent<ResetAllDataEvent>()
                    .Where(a => _baseEventTileView.isObjectInUse && a.State == ResetAllDataEventState.Ready)
                    .Subscribe(_ =>
                    {
                        ResetAtEventConditionChanged();
                    }).DisposeWith(_baseEventTileView);

                // Only the end of an event-type conversation invalidates the cache, since it may
                // have changed which conversation is valid next.
                _baseEventTileView
                    .OnEvent<ConversationEvent>()
                    .Where(a => a.State == ConversationEventState.End && _baseEventTileView.isObjectInUse && a.ConversationInfo.IsEvent())
                    .Subscribe(_ =>
                    {
                        ResetAtEventConditionChanged();
                    }).DisposeWith(_baseEventTileView);

                if (Debug.isDebugBuild)
                {
                    _baseEventTileView
                        .OnEvent<EventConditionDataChangedFromDebugEvent>()
                        .Where(_ => _baseEventTileView.isObjectInUse)
                        .Subscribe(_ =>
                        {
                            ResetAtEventConditionChanged();
                        }).DisposeWith(_baseEventTileView);
                }
            }
        }

        public void Reset()
        {
            Debug.Log("[Reset]", transform.parent.gameObject);

            // Clearing this flag makes the next HasEvent rebuild the title list from the dialogue
            // database.
            _isPlayerInTriggerBox = false;
            _isHasEventChecked = false;
            ResetAtEventConditionChanged();
        }

        private void ResetAtEventConditionChanged()
        {
            _isHasValidEventChecked = false;
            ConversationInfo = null;
        }

        private bool HasEvent()
        {
            Debug.Log("[HasEvent]", transform.parent.gameObject);

            if (!_isHasEventChecked)
            {
                _availableConversationList = GetAvailableConversationList();
                Debug.Log("availableEventList : " + _availableConversationList);
                _isHasEventChecked = true;
            }

            Debug.Log(_isHasEventChecked.ToString());

            // Example: with no matching conversations the list is an empty string, so this returns
            // false.
            return !string.IsNullOrEmpty(_availableConversationList);
        }

        private bool HasValidEvent()
        {
            Debug.Log("[HasValidEvent]", transform.parent.gameObject);

            Debug.Log("isHasValidEventChecked : " + _isHasValidEventChecked);

            if (HasEvent())
            {
                // The lookup is published once per reset cycle. Later calls skip it and return
                // whatever ConversationInfo already holds.
                if (!_isHasValidEventChecked)
                {
                    _baseEventTileView.Publish(new FindValidConversationCommand
                    {
                        AvailableConversationList = _availableConversationList,
                        Sender = this,
                    });
                    _isHasValidEventChecked = true;
                }
            }
            else
            {
                Debug.Log("No HasEvent");
                // Keeps a stale result from surviving once the tile has no conversations.
                ConversationInfo = null;
            }

            Debug.LogFormat(transform.parent.gameObject, "ValidEventName : {0}", ConversationInfo == null ? null : ConversationInfo.Name);
            
            // Counts as valid only if ConversationInfo has been set by the time Publish returns.
            return ConversationInfo != null;
        }

        private string GetAvailableConversationList()
        {
            var availableConversationList = new List<string>();
            Conversation conversationEvent;

            // Titles are probed in a fixed order (Quest, Tutorial, Direction), and that order is
            // kept in the joined list.
            conversationEvent = DialogueManager.MasterDatabase.GetConversation("Quest/" + BaseEventTile.Name);
            if (conversationEvent != null)
            {
                availableConversationList.Add("Quest/" + BaseEventTile.Name);
            }

            conversationEvent = DialogueManager.MasterDatabase.GetConversation("Tutorial/" + BaseEventTile.Name);
            if (conversationEvent != null)
            {
                availableConversationList.Add("Tutorial/" + BaseEventTile.Name);
            }

            conversationEvent = DialogueManager.MasterDatabase.GetConversation("Direction/" + BaseEventTile.Name);
            if (conversationEvent != null)
            {
                availableConversationList.Add("Direction/" + BaseEventTile.Name);
            }

            // Example: if only the Quest and Direction conversations exist for a tile named X, the
            // result is "Quest/X,Direction/X".
            return string.Join(",", availableConversationList.ToArray());
        }

        /// <summary>
        /// Starts Conversation as event by conversation title.
        /// </summary>
        private void StartConversation(ConversationInfo conversationInfo)
        {
            Debug.Log("[StartConversation]", transform.parent.gameObject);
            Debug.Log("conversationTitle : " + conversationInfo.Name, transform.parent.gameObject);

            // Conversations that are not events publish nothing here.
            if (conversationInfo.IsEvent())
            {
                _baseEventTileView.Publish(new StartEventCommand
                {
                    ConversationInfo = conversationInfo
                });
            }
        }
    }
}
