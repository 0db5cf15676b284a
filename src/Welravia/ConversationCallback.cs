/*
 * Turns Dialogue System conversation callbacks into uFrame events and game-status commands. A
 * conversation start publishes a Start event. A conversation end starts a coroutine, but only for
 * event-type conversations. That coroutine reads a Lua cancel flag, then either publishes Cancel
 * and returns to Normal, or publishes CompleteEvent, End, Save and PostEnd and, for
 * non-LevelChange conversations, moves the game through EventEnd. The Lua variable holding the
 * just-completed event name is set on completion and cleared whenever the status becomes Normal.
 */
using static MMTools;
using PixelCrushers.DialogueSystem;
using System.Collections;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class ConversationCallback : uFrame.Kernel.uFrameComponent
    {
        //=================================================================================
        #region Properties
        #endregion

        //=================================================================================
        #region Methods

        //--------------------------------------------------------------------------
        // MonoBehaviour
        //--------------------------------------------------------------------------
        public override void KernelLoaded()
        {
            // The subscription filters to Normal only, so LastSavedEventFullNameJustCompleted
            // holds a name only from completion until the next Normal status.
            base.KernelLoaded();

            // 게임 상태 노말 변경 이벤트 리스너 설정
            this.OnEvent<GameStatusChangedEvent>().Where(a => a.Status == GameStatus.Normal).Subscribe(_ => OnGameStatusNormalChanged());
        }

        public void OnConversationStart(Transform actor) // from Dialogue System
        {
            Debug.Log("---- OnConversationStart ----");
            // The ConversationManager's current info is read here and again at the end, so both
            // callbacks rely on it describing the same conversation.
            ConversationInfo curConversationInfo = ConversationManager.CurConversationInfo;

            // Start is published for every conversation type, unlike the end path, which handles
            // only event types.
            this.Publish(new ConversationEvent() { State = ConversationEventState.Start, ConversationType = curConversationInfo.Type, ConversationInfo = curConversationInfo });
        }

        public void OnConversationEnd(Transform actor) // from Dialog System
        {
            Debug.Log("---- OnConversationEnd ----");
            // Conversations that are not event types publish nothing when they end.
            ConversationInfo lastConversationInfo = ConversationManager.CurConversationInfo;

            // 이벤트 타입일 경우
            if (lastConversationInfo.IsEvent())
            {
                // This runs as a coroutine so the InGameStartReady Start and End events can fall
                // on different frames.
                StartCoroutine(ProcessEventType(lastConversationInfo));
            }
        }

        public IEnumerator ProcessEventType(ConversationInfo lastConversationInfo)
        {
            Debug.Log("ConversationType : " + lastConversationInfo.Type);

            // The flag is reset to false after a cancel, so the next conversation does not inherit
            // it.
            bool isConversationCanceled = DialogueLua.GetVariable("IsConversationCanceled").AsBool;

            // 대화가 취소됐을 경우
            if (isConversationCanceled)
            {
                Debug.Log("---- ConversationEvent - Cancel ----");
                // The cancel path publishes no Save, sets no completed-event name and goes
                // straight back to Normal.
                this.Publish(new ConversationEvent() { State = ConversationEventState.Cancel, ConversationType = lastConversationInfo.Type, ConversationInfo = lastConversationInfo });

                // 변수 설정
                DialogueLua.SetVariable("IsConversationCanceled", false);

                // 게임 상태 변경
                this.Publish(new GameStatusChangeCommand() { NextStatus = GameStatus.Normal });
            }
            // 대화가 취소되지 않았을 경우
            else
            {
                // 이벤트 타입일 경우
                if (lastConversationInfo.IsEvent())
                {
                    // 변수 설정 - '최근에 세이브된 Event Full Name'
                    DialogueLua.SetVariable("LastSavedEventFullNameJustCompleted", lastConversationInfo.EventDetailInfo.FullName);

                    #region 밀어넣은 이벤트 후 처리
                    Debug.Log("---- ConversationEvent - PreEnd ----");
                    // The name is set before these events so that their listeners can read it. The
                    // order is CompleteEvent, End, Save, then PostEnd.
                    this.Publish(new ConversationEvent() { State = ConversationEventState.CompleteEvent, ConversationType = lastConversationInfo.Type, ConversationInfo = lastConversationInfo });
                    #endregion


                    #region 공통 이벤트 처리
                    // 이벤트 - End 공통 처리
                    Debug.Log("---- ConversationEvent - End ----");
                    this.Publish(new ConversationEvent() { State = ConversationEventState.End, ConversationType = lastConversationInfo.Type, ConversationInfo = lastConversationInfo });

                    // 이벤트 - Save 공통 처리
                    this.Publish(new ConversationEvent() { State = ConversationEventState.Save, ConversationType = lastConversationInfo.Type, ConversationInfo = lastConversationInfo });
                    #endregion


                    #region 밀어넣은 이벤트 중 처리
                    Debug.Log("---- ConversationEvent - PostEnd ----");
                    // PostEnd carries only the conversation type and leaves ConversationInfo
                    // unset.
                    this.Publish(new ConversationEvent() { State = ConversationEventState.PostEnd, ConversationType = lastConversationInfo.Type });
                    #endregion


                    // 레벨 체인지가 아닐 경우
                    if (lastConversationInfo.Type != ConversationType.LevelChange)
                    {
                        // 게임 상태 = 이벤트 Pre End
                        this.Publish(new GameStatusChangeCommand() { NextStatus = GameStatus.EventEnd });

                        // 현재 실험일지 이벤트이고 실험일지 끝내러가는 중이 아닌 경우
                        if (IsExperimentJournalEventAndNotEndingExperimentJournal())
                        {
                            // Leaving here keeps the status at EventEnd, and nothing in this class
                            // moves it to Normal afterwards.
                            yield break;
                        }
                        else
                        {
                            // 이벤트가 공통 이벤트이거나, 실험일지 이벤트가 아니거나, 실험일지 끝내러가는 중인 경우
                            #region 다시 게임을 시작해도 되는 상태일 때 처리
                            this.Publish(new InGameStartReadyEvent() { State = InGameStartReadyEventState.Start });

                            // This waits one frame, so handlers reacting to Start run before End
                            // is published.
                            yield return null;

                            this.Publish(new InGameStartReadyEvent() { State = InGameStartReadyEventState.End });
                            #endregion

                            // EventEnd에서 Normal 상태로 상태 변경시
                            if (GameManager.GameStatus == GameStatus.EventEnd)
                            {
                                // Normal is published only if the status is still EventEnd, so a
                                // status set by a ready-event handler is not overwritten. Reaching
                                // Normal also clears the completed-event name through
                                // OnGameStatusNormalChanged.
                                this.Publish(new GameStatusChangeCommand() { NextStatus = GameStatus.Normal });
                            }
                        }
                    }
                }                
            }
        }

        void OnGameStatusNormalChanged()
        {
            DialogueLua.SetVariable("LastSavedEventFullNameJustCompleted", string.Empty);
        }

        bool IsExperimentJournalEventAndNotEndingExperimentJournal()
        {
            // This is true only when the last conversation started was titled "Quest/StrangeMan"
            // and the Lua variable LastSavedQuestMainName differs from "Quest_105".
            return (DialogueManager.LastConversationStarted == "Quest/StrangeMan") && !(DialogueLua.GetVariable("LastSavedQuestMainName").AsString == "Quest_105");
        }
        #endregion
    }
}
