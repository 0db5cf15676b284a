/*
 * Runs a journal screen with three tabs (character, quest, London), each backed by its own
 * sub-view component and its own canvas. Selecting a tab toggle shows that sub-view and
 * deselecting it closes it; the open commands show the screen with a preset tab. Notice requests
 * are stored as pending flags and only become badges in OnActive. While the screen is active,
 * OnControllDialog is registered with XBoxController and forwards pad input to whichever sub-view
 * canvas is active. _blockToggleControllByPad is shared by the event handlers and toggle callbacks
 * so that tab changes made from code do not move pad focus.
 */
namespace Welravia
{
    using System;
    using DG.Tweening;
    using UniRx;
    using uFrame.Kernel;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class JournalUIView : JournalUIViewBase
    {
        private GameObject _toggleGroupUI;

        private Button _buttonCloseJournal;

        private Toggle _characterToggle;

        private Toggle _questToggle;
        private Toggle _londonToggle;
        private GameObject _characterJournalNotice;
        private GameObject _questJournalNotice;
        private GameObject _londonJournalNotice;
        /// <summary>
        /// Label order is fixed: index 0 is character, 1 is quest and 2 is London, and each toggle
        /// handler colours its own index.
        /// </summary>
        private TMPro.TextMeshProUGUI[] _toggleLabel;

        private bool _shouldShowCharacterNotice;

        private bool _shouldShowQuestNotice;
        private bool _shouldShowLondonNotice;
        private LondonJournalUIView _londonUIView;
        private QuestJournalUIView _questUIView;
        private CharacterJournalUIView _characterUIView;
        private GameObject _questCanvasGO;
        private GameObject _characterCanvasGO;
        private GameObject _londonCanvasGO;
        /// <summary>
        /// While true, the toggle handlers still show or close their sub-view but do not push pad
        /// focus into it. It stays true after OnInactive until OnActive clears it.
        /// </summary>
        private bool _blockToggleControllByPad = false;

        protected override void Awake()
        {
            base.Awake();

            // Every lookup uses fixed hierarchy paths; a renamed or moved child makes Find return
            // null and the following access throws, so the prefab layout must match these strings.
            _toggleGroupUI = uiContainer.transform.Find("CenterRoot/CanvasToggle/ToggleGroup").gameObject;

            _buttonCloseJournal = uiContainer.transform.Find("ButtonCloseJournal").GetComponent<Button>();

            _characterToggle = _toggleGroupUI.transform.Find("ToggleCharacter").GetComponent<Toggle>();
            _questToggle = _toggleGroupUI.transform.Find("ToggleQuest").GetComponent<Toggle>();
            _londonToggle = _toggleGroupUI.transform.Find("ToggleLondon").GetComponent<Toggle>();
            _characterJournalNotice = _characterToggle.transform.Find("ImageNotice").gameObject;
            _questJournalNotice = _questToggle.transform.Find("ImageNotice").gameObject;
            _londonJournalNotice = _londonToggle.transform.Find("ImageNotice").gameObject;

            // The three sub-views are components on this same GameObject, not on the canvases
            // found below.
            _londonUIView = GetComponent<LondonJournalUIView>();
            _questUIView = GetComponent<QuestJournalUIView>();
            _characterUIView = GetComponent<CharacterJournalUIView>();
            _questCanvasGO = uiContainer.transform.Find("CenterRoot/CanvasJournal/CanvasQuest").gameObject;
            _characterCanvasGO = uiContainer.transform.Find("CenterRoot/CanvasJournal/CanvasCharacter").gameObject;
            _londonCanvasGO = uiContainer.transform.Find("CenterRoot/CanvasJournal/CanvasLondon").gameObject;

            _toggleLabel = new TMPro.TextMeshProUGUI[3];
            _toggleLabel[0] = _characterToggle.transform.Find("TextTitle").GetComponent<TMPro.TextMeshProUGUI>();
            _toggleLabel[1] = _questToggle.transform.Find("TextTitle").GetComponent<TMPro.TextMeshProUGUI>();
            _toggleLabel[2] = _londonToggle.transform.Find("TextTitle").GetComponent<TMPro.TextMeshProUGUI>();
        }

        public override void Bind()
        {
            base.Bind();

            uFrame.MVVM.Bindings.UGUIExtensions.BindButtonToHandler(this, _buttonCloseJournal, ExecuteClose);
            uFrame.MVVM.Bindings.UGUIExtensions.BindToggleToHandler(this, _characterToggle, OnCharacterToggleSelected);
            uFrame.MVVM.Bindings.UGUIExtensions.BindToggleToHandler(this, _questToggle, OnQuestToggleSelected);
            uFrame.MVVM.Bindings.UGUIExtensions.BindToggleToHandler(this, _londonToggle, OnLondonToggleSelected);
        }

        protected override void Initialize()
        {
            base.Initialize();

            JournalUI.PopupType = PopupType.NewScreen;
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // The block flag wraps only the toggle assignment, so the quest handler shows its
            // sub-view without moving focus; the flag is lowered again so that later clicks behave
            // normally.
            this.OnEvent<OpenJournalUICommand>().Subscribe(_ =>
            {
                ExecuteShow();
                _blockToggleControllByPad = true;
                _questToggle.isOn = true;
                _blockToggleControllByPad = false;
            }).DisposeWith(this);

            this.OnEvent<OpenLondonJournalUICommand>().Subscribe(_ =>
            {
                ExecuteShow();
                _blockToggleControllByPad = true;
                _londonToggle.isOn = true;
                _blockToggleControllByPad = false;
            }).DisposeWith(this);

            // Only the first true flag in the command is recorded, so a command with several flags
            // set marks only one tab. Flags stay pending until CheckAndShowNotice runs on
            // activation.
            this.OnEvent<ShowNoticeInJournalCommand>().Subscribe(a =>
            {
                if (a.ShouldShowCharacterNotice)
                {
                    _shouldShowCharacterNotice = true;
                }
                else if (a.ShouldShowQuestNotice)
                {
                    _shouldShowQuestNotice = true;
                }
                else if (a.ShouldShowLondonNotice)
                {
                    _shouldShowLondonNotice = true;
                }
            }).DisposeWith(this);
        }

        protected override void OnActive()
        {
            base.OnActive();

            // Pending notices are applied before focus is set. If the London sub-view was opened
            // by name it takes focus itself; otherwise a ChangeFocus is sent through the
            // controller.
            CheckAndShowNotice();
            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            if (_londonUIView.isOpenByName == true)
            {
                _londonUIView.SetFocusOpenByName();
            }
            else
            {
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }

            _blockToggleControllByPad = false;
        }

        protected override void OnInactive()
        {
            base.OnInactive();
            // When the character sub-view has marked data to save, the data is saved on close and
            // the mark is cleared, so the next close skips saving unless the mark is set again.
            if (_characterUIView._shouldSaveVerified == true)
            {
                GameDataEditor.GDEDataManager.Save();
                _characterUIView._shouldSaveVerified = false;
            }

            _questUIView.ExtraProcessDisable();
            // With the block flag raised, switching every toggle off closes all three sub-views
            // and greys their labels without any sub-view taking focus. London's back-focus state
            // is cleared so the next opening starts fresh.
            _blockToggleControllByPad = true;
            _characterToggle.isOn = false;
            _londonToggle.isOn = false;
            _questToggle.isOn = false;
            _londonUIView.isNeedBackFocus = false;
            _londonUIView.oldFocusedGO = null;
            if (XBoxController.instance != null)
            {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }
        }

        /// <summary>
        /// Returns true when the input is consumed here and false to let it pass on. Cancel from
        /// inside a tab's content steps that sub-view back and returns focus to its toggle; Cancel
        /// while a toggle itself is focused is not consumed. ChangeFocus goes to London's pending
        /// back-focus if there is one, else it focuses the quest toggle. Shoulder buttons and
        /// right-stick moves are forwarded to the active tab but still return false.
        /// </summary>
        private bool OnControllDialog(XBoxControll controllNumber)
        {
            if (controllNumber == XBoxControll.Cancel)
            {
                var focusGO = GUIRefocus.GetGUIFocus();
                if (focusGO == _questToggle.gameObject || focusGO == _characterToggle.gameObject || focusGO == _londonToggle.gameObject)
                {
                    return false;
                }

                if (_questCanvasGO.activeSelf == true)
                {
                    _questUIView.OnControllDialog_SecondStep(controllNumber);
                    GUIRefocus.SetGUIFocus(_questToggle.gameObject);
                    return true;
                }
                else if (_characterCanvasGO.activeSelf == true)
                {
                    _characterUIView.OnControllDialog_SecondStep(controllNumber);
                    GUIRefocus.SetGUIFocus(_characterToggle.gameObject);
                    return true;
                }
                else if (_londonCanvasGO.activeSelf == true)
                {
                    // London may keep focus inside its own content; only when its step returns
                    // false does focus go back to the London toggle.
                    if (_londonUIView.OnControllDialog_SecondStep(controllNumber) == true)
                    {
                        return true;
                    }

                    GUIRefocus.SetGUIFocus(_londonToggle.gameObject);
                    return true;
                }
            }
            else if (controllNumber == XBoxControll.ChangeFocus)
            {
                if (_londonUIView.isNeedBackFocus == true)
                {
                    _londonUIView.OnControllDialog_SecondStep(XBoxControll.ChangeFocus);
                    return true;
                }

                // There is no early return here, so this path reaches the final return false even
                // though focus was moved.
                GUIRefocus.SetGUIFocus(_questToggle.gameObject);
            }
            else if (controllNumber == XBoxControll.PressLB || controllNumber == XBoxControll.PressRB || controllNumber == XBoxControll.RightStickUp || controllNumber == XBoxControll.RightStickDown)
            {
                // Canvases are checked in quest, character, London order, and only the first
                // active one receives the input.
                if (_questCanvasGO.activeSelf == true)
                {
                    _questUIView.OnControllDialog_SecondStep(controllNumber);
                }
                else if (_characterCanvasGO.activeSelf == true)
                {
                    _characterUIView.OnControllDialog_SecondStep(controllNumber);
                }
                else if (_londonCanvasGO.activeSelf == true)
                {
                    _londonUIView.OnControllDialog_SecondStep(controllNumber);
                }
            }
            return false;
        }

        private void CheckAndShowNotice()
        {
            // For each tab the badge is shown with a punch-scale pulse only if it is not already
            // visible, so a repeated notice does not pulse again; the pending flag is cleared
            // either way.
            if (this._shouldShowCharacterNotice == true)
            {
                if (_characterJournalNotice.activeInHierarchy == false)
                {
                    _characterJournalNotice.SetActive(true);
                    _characterJournalNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0), 0.5f, 6);
                }

                _shouldShowCharacterNotice = false;
            }

            if (this._shouldShowQuestNotice == true)
            {
                if (_questJournalNotice.activeInHierarchy == false)
                {
                    _questJournalNotice.SetActive(true);
                    _questJournalNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0), 0.5f, 6);
                }

                _shouldShowQuestNotice = false;
            }

            if (this._shouldShowLondonNotice == true)
            {
                if (_londonJournalNotice.activeInHierarchy == false)
                {
                    _londonJournalNotice.SetActive(true);
                    _londonJournalNotice.transform.DOPunchScale(new Vector3(0.6f, 0.6f, 0), 0.5f, 6);
                }

                _shouldShowLondonNotice = false;
            }
        }

        /// <summary>
        /// Runs for both states: on selection the sub-view opens and its badge is hidden, and on
        /// deselection the sub-view closes. The label is 969696FF when off and white when on. Focus
        /// is passed into the sub-view only on selection and only while the block flag is down, as
        /// it is for a player's click or pad change.
        /// </summary>
        private void OnCharacterToggleSelected(bool active)
        {
            if (active == true)
            {
                _characterUIView.ExecuteShow();
                _characterJournalNotice.SetActive(false);
            }
            else
            {
                _characterUIView.ExecuteClose();
            }

            _toggleLabel[0].color = (active == false ? MMTools.HexToColorRGBA("969696FF") : Color.white);
            if (_blockToggleControllByPad == true)
            {
                return;
            }

            if (active == true)
            {
                _characterUIView.OnControllDialog_SecondStep(XBoxControll.ChangeFocus);
            }
        }

        /// <summary>
        /// Same pattern as the character handler, for the quest tab and label index 1.
        /// </summary>
        private void OnQuestToggleSelected(bool active)
        {
            if (active == true)
            {
                _questUIView.ExecuteShow();
                _questJournalNotice.SetActive(false);
            }
            else
            {
                _questUIView.ExecuteClose();
            }

            _toggleLabel[1].color = (active == false ? MMTools.HexToColorRGBA("969696FF") : Color.white);
            if (_blockToggleControllByPad == true)
            {
                return;
            }

            if (active == true)
            {
                _questUIView.OnControllDialog_SecondStep(XBoxControll.ChangeFocus);
            }
        }

        /// <summary>
        /// Same pattern for the London tab and label index 2.
        /// </summary>
        private void OnLondonToggleSelected(bool active)
        {
            if (active == true)
            {
                _londonUIView.ExecuteShow();
                _londonJournalNotice.SetActive(false);
            }
            else
            {
                _londonUIView.ExecuteClose();
            }

            _toggleLabel[2].color = (active == false ? MMTools.HexToColorRGBA("969696FF") : Color.white);
            if (_blockToggleControllByPad == true)
            {
                return;
            }

            if (active == true)
            {
                _londonUIView.OnControllDialog_SecondStep(XBoxControll.ChangeFocus);
            }
        }
    }
}
