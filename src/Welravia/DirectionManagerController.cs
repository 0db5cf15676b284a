/*
 * Tracks the direction event that a DirectionManagerViewModel is currently playing and reacts to
 * conversation and save-load events published through uFrame. Setup subscribes to four streams,
 * and each subscription is disposed with the direction manager. A completed direction conversation
 * runs CompleteDirection, and its PostEnd either rewinds the entry or clears the current info. A
 * finished game-data load rebuilds the info from a Dialogue System Lua variable that
 * CompleteDirection wrote, and RefreshDirectionCommand refreshes directly. RefreshDirection calls
 * ExecuteResetDirection first and then keeps the given info only if its event state is Active.
 */
using System;
using uFrame.MVVM;
using UnityEngine;
using UniRx;
using uFrame.Kernel;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class DirectionManagerController : DirectionManagerControllerBase
    {
        public DirectionManagerController()
        {
        }

        public override void Setup()
        {
            base.Setup();

            this.OnEvent<ConversationEvent>().Where(a => a.State == ConversationEventState.CompleteEvent && a.ConversationType == ConversationType.Direction)
                .Subscribe(_ => {
                    ConversationManager.DirectionManager.ExecuteCompleteDirection();
                })
                .DisposeWith(ConversationManager.DirectionManager);

            this.OnEvent<ConversationEvent>().Where(a => a.State == ConversationEventState.PostEnd && a.ConversationType == ConversationType.Direction)
                .Subscribe(_ => {
                    OnDirectionPostEnd();
                })
                .DisposeWith(ConversationManager.DirectionManager);

            this.OnEvent<LoadGameDataEvent>().Where(a => a.State == LoadGameDataEventState.Completed)
                .Subscribe(_ => OnLoadGameDataCompleted())
                .DisposeWith(ConversationManager.DirectionManager);

            this.OnEvent<RefreshDirectionCommand>()
                .Subscribe(a => {
                    ConversationManager.DirectionManager.ExecuteRefreshDirection(a.Argument);
                })
                .DisposeWith(ConversationManager.DirectionManager);
        }

        public override void SetupDirection(DirectionManagerViewModel directionManager, EventDetailInfo directionInfo)
        {
            base.SetupDirection(directionManager, directionInfo);
    
            Debug.Log("SetupDirection");

            // Entry 1 starts a new direction, so the incoming info replaces the current one. Any
            // other entry only moves the info already held to the new entry number, so a current
            // info must already exist.
            if (directionInfo.EntryNum == 1) {
                directionManager.CurDirectionInfo = directionInfo;
            }
            else {
                directionManager.CurDirectionInfo.SetEntryNum(directionInfo.EntryNum);
            }

            directionManager.CurDirectionInfo.SetEventEntryState(directionInfo.EntryNum, QuestState.Active, true);
        }

        public override void CompleteDirection(DirectionManagerViewModel directionManager)
        {
            base.CompleteDirection(directionManager);

            Debug.Log("CompleteDirection");

            var curDirectionInfo = directionManager.CurDirectionInfo;
            Debug.LogFormat("stoneNum : {0}, stoneSize : {1}, type : {2}", 
                curDirectionInfo.EntryNum, 
                curDirectionInfo.EntrySize,
                curDirectionInfo.EventProgressType.ToString());

            // Saving both names to Lua lets OnLoadGameDataCompleted rebuild the current direction
            // after a saved game is loaded.
            DialogueLua.SetVariable("LastSavedDirectionMainName", directionManager.CurDirectionInfo.MainName);
            DialogueLua.SetVariable("LastSavedDirectionFullName", directionManager.CurDirectionInfo.FullName);

            // A Loop direction puts its entry back to Unassigned so it can be played again; any
            // other progress type marks the entry Success.
            if (curDirectionInfo.EventProgressType == EventProgressType.Loop)
            {
                curDirectionInfo.SetEventEntryState(curDirectionInfo.EntryNum, QuestState.Unassigned, true);
            }
            else
            {
                curDirectionInfo.SetEventEntryState(curDirectionInfo.EntryNum, QuestState.Success, true);
            }
        }

        public override void ResetDirection(DirectionManagerViewModel directionManager)
        {
            base.ResetDirection(directionManager);

            Debug.Log("[ResetDirection]");

            directionManager.CurDirectionInfo = null;
        }

        public override void RefreshDirection(DirectionManagerViewModel directionManager, EventDetailInfo directionDetailInfo)
        {
            base.RefreshDirection(directionManager, directionDetailInfo);

            directionManager.ExecuteResetDirection();

            if (directionDetailInfo != null && directionDetailInfo.GetEventState() == QuestState.Active)
            {
                directionManager.CurDirectionInfo = directionDetailInfo;
                // The refreshed info is moved to entry 0 instead of keeping whatever entry number
                // it was built with.
                directionManager.CurDirectionInfo.SetEntryNum(0);
            }
        }

        private void OnLoadGameDataCompleted()
        {
            string eventFullName = DialogueLua.GetVariable("LastSavedDirectionFullName").AsString;

            EventDetailInfo eventDetailInfo = null;

            // An empty or nil saved name leaves the info null, and RefreshDirection then only
            // resets.
            if (!MMTools.IsNullOrEmptyOrNil(eventFullName))
            {
                eventDetailInfo = new EventDetailInfo(eventFullName);
            }

            ConversationManager.DirectionManager.ExecuteRefreshDirection(eventDetailInfo);
        }

        private void OnResetGameData()
        {
            ConversationManager.DirectionManager.ExecuteResetDirection();
        }

        private void OnDirectionPostEnd()
        {
            // Requires a current info. An unfinished direction rewinds to entry 0, while a
            // completed one is dropped.
            if (ConversationManager.DirectionManager.CurDirectionInfo.IsCompleted() == false)
            {
                ConversationManager.DirectionManager.CurDirectionInfo.SetEntryNum(0);
            }
            else
            {
                ConversationManager.DirectionManager.CurDirectionInfo = null;
            }
        }
    }
}
