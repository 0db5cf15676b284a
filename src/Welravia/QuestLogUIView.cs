/*
 * Shows the name of the quest in progress in a label, hiding its container when there is no quest
 * or the quest is completed. SetQuestName is the one place that sets the text, the visibility and
 * _lastQuestMainName. Quest end, game load, IAP quest resets, time shifts and, in debug builds,
 * condition changes all route through it. On load and on debug changes the quest comes from the
 * Lua variable LastSavedQuestFullName, parsed into an EventDetailInfo, and a language change
 * re-reads the localized "EventName" for the remembered name.
 */
using Welravia;
using UnityEngine;
using UnityEngine.UI;
using uFrame.MVVM.Views;
using uFrame.Kernel;
using UniRx;
using PixelCrushers.DialogueSystem;
using UnityEngine.EventSystems;
using TMPro;
using static PixelCrushers.DialogueSystem.DialogueManager;

namespace Welravia
{
    public class QuestLogUIView : QuestLogUIViewBase
    {

        private TextMeshProUGUI _questNameText;

        /// <summary>
        /// Main name of the quest being displayed, or empty while the label is hidden. LocalizeText
        /// skips an empty value.
        /// </summary>
        private string          _lastQuestMainName;

        protected override void Awake()
        //----------------------------------------------------------------------------------
        {
            base.Awake();

            // Starts hidden until SetQuestName decides whether a quest is in progress.
            uiContainer.gameObject.SetActive(false);

            _questNameText = uiContainer.transform.Find("TextQuestName").GetComponent<TextMeshProUGUI>();
        }
        
        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<LanguageChangedEvent>()
                .Subscribe((_) =>
                {
                    LocalizeText();
                })
                .DisposeWith(this);

            // Quest Log viewmodel refresh when iap quest info reset.
            this.OnEvent<IAPQuestEventEvent>().Subscribe(OnIAPQuestEvent).DisposeWith(this);
            this.OnEvent<TimeShiftEvent>().Subscribe(OnTimeShiftEvent).DisposeWith(this);

            // The debug condition listener is subscribed only in debug builds.
            if (Debug.isDebugBuild)
            {
                this.OnEvent<EventConditionDataChangedFromDebugEvent>().Subscribe(OnEventConditionDataChangedFromDebugEvent).DisposeWith(this);
            }
        }

        private void LocalizeText()
        {
            if(string.IsNullOrEmpty(_lastQuestMainName) == false)
                _questNameText.text = DialogueLua.GetLocalizedQuestField(_lastQuestMainName, "EventName").AsString;
        }

        /// <summary>
        /// Passes the ended conversation's detail info to SetQuestName, so a completed quest hides
        /// the label.
        /// </summary>
        protected override void OnQuestEndEvent(ConversationEvent data)
        {
            SetQuestName(data.ConversationInfo.EventDetailInfo);
        }
        
        /// <summary>
        /// An IAP quest reset clears and hides the label.
        /// </summary>
        private void OnIAPQuestEvent(IAPQuestEventEvent data)
        {
            SetQuestName(null);
        }

        /// <summary>
        /// A time shift clears and hides the label.
        /// </summary>
        private void OnTimeShiftEvent(TimeShiftEvent data)
        {
            SetQuestName(null);
        }
        
        protected override void OnLoadGameDataCompletedEvent()
        {
            base.OnLoadGameDataCompletedEvent();

            var lastSavedQuestInfo = DialogueLua.GetVariable("LastSavedQuestFullName").AsString;

            // An empty or nil saved name hides the label.
            if (MMTools.IsNullOrEmptyOrNil(lastSavedQuestInfo))
            {
                Debug.Log("LastSavedQuestFullName is null or empty");
                SetQuestName(null); 
                return;
            }

            var eventDetailInfo = new EventDetailInfo(lastSavedQuestInfo);
            SetQuestName(eventDetailInfo);
        }
        
        private void SetQuestName(EventDetailInfo eventDetailInfo)
        {
            // A null or completed quest clears the text and the remembered name and hides the
            // container. Otherwise the localized name is set before the container is shown.
            if (eventDetailInfo == null || (eventDetailInfo.IsCompleted()))
            {
                uiContainer.gameObject.SetActive(false);
                _questNameText.text = string.Empty;
                _lastQuestMainName = string.Empty;
            }
            else
            {
                _lastQuestMainName = eventDetailInfo.MainName;

                _questNameText.text = DialogueLua.GetLocalizedQuestField(eventDetailInfo.MainName, "EventName").AsString;

                uiContainer.gameObject.SetActive(true);
            }
        }

#region Event Condition Overrides
        //----------------------------------------------------------------------------------
        private void OnEventConditionDataChangedFromDebugEvent(EventConditionDataChangedFromDebugEvent data)
        {
            var lastSavedQuestInfo = DialogueLua.GetVariable("LastSavedQuestFullName").AsString;
            if (MMTools.IsNullOrEmptyOrNil(lastSavedQuestInfo))
            {
                Debug.Log("lastSavedQuestFullName is null or empty");
                SetQuestName(null);
                return;
            }

            EventDetailInfo eventDetailInfo = new EventDetailInfo(lastSavedQuestInfo);

            // Unlike the load path, an unassigned quest state also hides the label.
            if (eventDetailInfo.GetEventState() == QuestState.Unassigned)
            {
                SetQuestName(null);
                return;
            }

            SetQuestName(eventDetailInfo);
            
        }
#endregion
    }
}
