/*
 * Shows a hint board with the localized hint for the next quest entry, gated by the isUsingTeatime
 * flag in saved game data. Awake finds the board and starts it hidden, and Initialize creates the
 * save-data accessor that ShowHintUI reads and SetUsingTeatime writes. Quest-end, IAP, time-shift
 * and debug events hide the board and refresh its text. The board is shown again by ShowHintUI,
 * called by the toggle button, ShowHintUICommand or the HUD closing its menu, and after game data
 * loads.
 */
using DoozyUI;
using GameDataEditor;
using System; 
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using uFrame.MVVM;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class HintUIView : HintUIViewBase
    {
        Transform _hintBoard = null;
        TextMeshProUGUI _hintText = null;
        UIElement _hintUIElement = null;
        Button _ToggleHintButton = null;

        /// <summary>
        /// Created in Initialize; ShowHintUI checks for null in case it is called before that.
        /// </summary>
        GDEGame_SaveDataData _gdeSaveData;

        protected override void Awake()
        {
            base.Awake();

            _hintBoard = uiContainer.transform.Find("HintBoard");
            _hintUIElement = _hintBoard.GetComponent<UIElement>();
            _hintText = _hintBoard.Find("ImageBackground/TextHint").GetComponent<TextMeshProUGUI>();
            _ToggleHintButton = _hintBoard.Find("ButtonToggleHint").GetComponent<Button>();
            // Starts with both the GameObject and the element's isVisible flag off.
            _hintUIElement.gameObject.SetActive(false);
            _hintUIElement.isVisible = false;
        }

        public override void Bind()
        {
            base.Bind();

            this._ToggleHintButton.BindButtonToHandler(this, OnToggleButtonClicekd);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<LanguageChangedEvent>()
                .Subscribe(_ => 
                {
                    LocalizeText();
                }).DisposeWith(this);

            this.OnEvent<ShowHintUICommand>()
                .Subscribe(_ =>
                {
                    ShowHintUI();
                }).DisposeWith(this);

            this.OnEvent<IAPQuestEventEvent>()
                .Subscribe(OnIAPQuestEvent)
                .DisposeWith(this);

            this.OnEvent<TimeShiftEvent>()
                .Subscribe(OnTimeShiftEvent)
                .DisposeWith(this);

            // Exists only in debug builds and reacts only to changes of the Event condition type.
            if (Debug.isDebugBuild)
            {
                this.OnEvent<EventConditionDataChangedFromDebugEvent>()
                    .Where(a =>
                    {
                        return a.EventConditionType == EventConditionType.Event;
                    })
                    .Subscribe(OnEventConditionDataChangedFromDebugEvent)
                    .DisposeWith(this);
            }
        }

        protected override void Initialize()
        {
            base.Initialize();

            _gdeSaveData = new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData);
        }

        void LocalizeText()
        {
            // Refreshes only text that is already shown, so a language change does not fill an
            // empty board.
            if (string.IsNullOrEmpty(_hintText.text))
                return;

            SetHintText();
        }

        void OnShowButtonClicked()
        {
            ShowHintUI();
        }

        void OnToggleButtonClicekd()
        {
            if (_hintUIElement.isVisible)
            {
                HideHintUI();
            }
            else
            {
                ShowHintUI();
            }
        }

        public void SetUsingTeatime(bool isUsing)
        {
            _gdeSaveData.isUsingTeatime = isUsing;
        }

        public void ShowHintUI()
        {
            Debug.Log("ShowHintUI");
            // The board appears only while the saved teatime setting is on.
            if (_gdeSaveData != null && _gdeSaveData.isUsingTeatime)
            {
                _hintBoard.gameObject.SetActive(true);
            }
        }

        public void HideHintUI(bool shouldDisable = false)
        {
            Debug.Log("HideHintUI");
            Debug.LogFormat("shouldDisable : {0}, gameObject.activeInHierarchy : {1}", shouldDisable, _hintBoard.gameObject.activeInHierarchy);

            _hintBoard.gameObject.SetActive(false);
        }

        void SetHintText()
        {
            _hintText.text = GetNextQuestHint();
        }

        /// <summary>
        /// Reads the field "Entry_&lt;n&gt;_Hint" from the next quest's main entry; for EntryNum 3
        /// the field is "Entry_3_Hint". Returns empty when there is no next quest or the hint is
        /// null, empty or nil.
        /// </summary>
        string GetNextQuestHint()
        {
            string nextQuestFullName = DSHelper.GetNextQuestFullName();

            string hint = string.Empty;
            if (!string.IsNullOrEmpty(nextQuestFullName))
            {
                var ctInfo = new EventDetailInfo(nextQuestFullName);
                Debug.Log("Next Quest Full Name : " + ctInfo.FullName);

                hint = DialogueLua.GetLocalizedQuestField(ctInfo.MainName, "Entry_" + ctInfo.EntryNum + "_Hint").AsString;

                if (MMTools.IsNullOrEmptyOrNil(hint))
                {
                    return string.Empty;
                }
            }
            else
            {
                return hint;
            }

            return hint;
        }

        protected override void OnQuestEndEvent(ConversationEvent data)
        {
            base.OnQuestEndEvent(data);

            // Ending events leave the hint alone, and completed additional events do too.
            if (!data.ConversationInfo.EventDetailInfo.IsEndingEvent())
            {
                if (data.ConversationInfo.EventDetailInfo.IsAdditionalEvent() && data.ConversationInfo.EventDetailInfo.IsCompleted())
                {
                    return;
                }

                Debug.Log("eventType : " + data.ConversationType);

                HideHintUI(true);
                SetHintText();
            }
        }

        void OnIAPQuestEvent(IAPQuestEventEvent data)
        {
            if (data.State == IAPQuestEventState.Start)
            {
                // While an IAP quest runs, the board shows that quest's first-entry hint; other
                // states restore the regular next-quest hint.
                _hintText.text = DialogueLua.GetLocalizedQuestField(data.IAPQuestEventMainName, "Entry_1_Hint").AsString;
            }
            else
            {
                SetHintText();
            }
            
            Debug.Log("hintText : " + _hintText.text);
            // The board is hidden after the text changes in either branch.
            HideHintUI(true);
        }

        void OnTimeShiftEvent(TimeShiftEvent data)
        {
            HideHintUI(true);
            SetHintText();
        }

        protected override void OnLoadGameDataCompletedEvent()
        {
            base.OnLoadGameDataCompletedEvent();
            
            SetHintText();
            // Visibility follows the saved teatime setting directly, without going through
            // ShowHintUI.
            _hintBoard.gameObject.SetActive(_gdeSaveData.isUsingTeatime);
        }

        protected override void OnGameStatusGameToMainMenuChanged(GameStatusChangedEvent data)
        {
            if(_gdeSaveData.isUsingTeatime)
                HideHintUI();
        }

        void OnEventConditionDataChangedFromDebugEvent(EventConditionDataChangedFromDebugEvent data)
        {
            HideHintUI(true);

            // With entry number 0 the text is not refreshed, and the board stays hidden.
            if(data.EventDetailInfo.EntryNum == 0)
                return;

            SetHintText();
        }
    }
}
