/*
 * A uFrame MVVM view that runs a four-digit combination-lock minigame. A StartMinigameCommand for
 * the FindPassword category stores the answer, sets every dial to "0" and shows a start popup. A
 * ShowPasswordMiniGamePopupCommand opens either a localized hint panel (book, memo or wood board)
 * or the lock panel. Plus and minus buttons step each digit through 0 to 9 with wraparound. The
 * check button joins the dial texts and compares them with the answer. Dialogue System Lua
 * variables record the running minigame, so OnLoadGameDataCompletedEvent can restore the answer
 * and number after a load. A success clears those variables again.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using UnityEngine.Serialization;
using DG.Tweening;
using TMPro;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine.Purchasing;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class FindPasswordMinigameUIView : FindPasswordMinigameUIViewBase
    {
        /// <summary>
        /// Scratch builder reused by CheckAnswer and both digit handlers. Each use clears it first
        /// and reads its result straight away, so the handlers never see each other's contents.
        /// </summary>
        private StringBuilder _sb;

        #region Develop Data & Diaglogue & OldDialogue & CutScene
        private const string DOOZY_LOCKPOPUP_NAME = "FindPassword_LockPopup";
        /// <summary>
        /// Base for the success message key. Minigame number 1 gives MinigameMessage_14 and number
        /// 3 gives MinigameMessage_16, because ShowResult adds (_minigameNumber - 1).
        /// </summary>
        private const int MINIGAME_MESSAGE_BASE_NUMBER = 14;

        // 비밀번호 길이
        private int _passwordLength = 4;
        #endregion

        #region UI Objects
        private GameObject _startPopup;
        private Button _startButton;
        #endregion

        #region PasswordHintPopupUI Objects
        private GameObject _passwordHintPopup;
        private GameObject _passwordHintBookPopup;
        private GameObject _passwordHintMemoPopup;
        private GameObject _passwordHintWoodBoardPopup;

        private TextMeshProUGUI _passwordHintBookLeft;
        private TextMeshProUGUI _passwordHintBookRight;
        private TextMeshProUGUI _passwordHintMemo;
        private TextMeshProUGUI _passwordHintWoodBoard;

        private Button _closePasswordHintPopup;
        /// <summary>
        /// Supplied by the command that opened a hint or lock panel. Whichever close handler runs
        /// first invokes it once and then nulls it, so it cannot fire twice.
        /// </summary>
        private System.Action _closeHintPopupCallback;

        /// <summary>
        /// Static, so every instance of this view shares it. OnStartButtonClicked invokes it, and
        /// it stays set until a successful answer clears it.
        /// </summary>
        public static System.Action OnStartButtonClickCallback;
        /// <summary>
        /// Handler passed along with the UI depth push in OnActive. Initialize nulls it, and the
        /// start and show methods set it to the handler that closes or advances the panel they just
        /// opened.
        /// </summary>
        private UnityAction _uidepthChangeCallback;
        #endregion

        #region FindPasswordMinigamePopupUI Objects
        private GameObject _pnlLockPopup;
        private Button _answerCheckButton;
        private TextMeshProUGUI[] _passwordNumbers;
        private Button _closeLockPopupButton;
        private Button[] _minusButtons;
        private Button[] _plusButtons;
        #endregion


        /// <summary>
        /// Compared as a string, so leading zeros count: "0123" only matches dials showing 0, 1, 2,
        /// 3.
        /// </summary>
        private string _answer;
        private int _minigameNumber;

        private Coroutine _animCoroutine;

        protected override void Awake()
        {
            base.Awake();
            _sb = new StringBuilder();

            _startPopup = uiContainer.transform.Find("PnlStartPopup").gameObject;
            _startButton = _startPopup.transform.Find("ButtonStart").GetComponent<Button>();

            _passwordHintPopup = uiContainer.transform.Find("PnlPasswordHint").gameObject;
            _passwordHintBookPopup = uiContainer.transform.Find("PnlPasswordHint/PnlBook").gameObject;
            _passwordHintBookLeft = _passwordHintBookPopup.transform.Find("HintTextLeft").GetComponent<TextMeshProUGUI>();
            _passwordHintBookRight = _passwordHintBookPopup.transform.Find("HintTextRight").GetComponent<TextMeshProUGUI>();

            _passwordHintMemoPopup = uiContainer.transform.Find("PnlPasswordHint/PnlMemo").gameObject;
            _passwordHintMemo = _passwordHintMemoPopup.transform.Find("HintText").GetComponent<TextMeshProUGUI>();

            _passwordHintWoodBoardPopup = uiContainer.transform.Find("PnlPasswordHint/PnlWoodBoard").gameObject;
            _passwordHintWoodBoard = _passwordHintWoodBoardPopup.transform.Find("HintText").GetComponent<TextMeshProUGUI>();

            _closePasswordHintPopup = _passwordHintPopup.GetComponent<Button>();

            _pnlLockPopup = uiContainer.transform.Find("PnlLockPopup").gameObject;
            _answerCheckButton = _pnlLockPopup.transform.Find("ButtonCheck").GetComponent<Button>();
 
            // Dial texts are the children named "1", "2", ... under ImageLock/PasswordNumbers, so
            // index i maps to the child named i+1.
            _passwordNumbers = new TextMeshProUGUI[_passwordLength]; 
            for (int i = 0; i < _passwordLength; i++)
            {
                _passwordNumbers[i] = _pnlLockPopup.transform.Find($"ImageLock/PasswordNumbers/{i+1}").GetComponent<TextMeshProUGUI>();
            }
            
            _closeLockPopupButton = _pnlLockPopup.transform.Find("ButtonBack").GetComponent<Button>();

            // The button pairs are found as "1Minus"/"1Plus" through "4Minus"/"4Plus". A missing
            // child makes Find return null, and then GetComponent throws here in Awake.
            _minusButtons = new Button[4];
            _plusButtons = new Button[4];
            for (int i = 0; i < 4; i++)
            {
                _minusButtons[i] = _pnlLockPopup.transform.Find($"ImageLock/ChangeNumberButtons/{i + 1}Minus").GetComponent<Button>();
                _plusButtons[i] = _pnlLockPopup.transform.Find($"ImageLock/ChangeNumberButtons/{i + 1}Plus").GetComponent<Button>();
            }


        }

        protected override void Initialize()
        {
            base.Initialize();
            FindPasswordMinigameUI.PopupType = PopupType.NewScreen;
            _uidepthChangeCallback = null;
        }

        protected override void OnActive()
        {
            // Moving to the last sibling makes this view draw above its siblings under the same
            // parent.
            transform.rectTransform().SetAsLastSibling();
            // Puts the game into popup status and pushes a UI depth entry. OnInactive reverses
            // both with a previous-status command and a depth pop.
            this.Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Popup });
            this.Publish(new UIDepthChangedEvent(UIDepthChangeType.Push, _uidepthChangeCallback));

            XBoxController.instance.RegisterFocusDialog(OnControllDialog);
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }

        protected override void OnInactive()
        {
            this.Publish(new GameStatusChangeToPrevStatusCommand { PrevPopupType = FindPasswordMinigameUI.PopupType });

            this.Publish(new UIDepthChangedEvent(UIDepthChangeType.Pop, null));


            // Unlike OnActive, this path checks for a missing controller instance before
            // unregistering the focus handler.
            if (XBoxController.instance != null)
            {
                XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);
            }
        }

        /// <summary>
        /// On ChangeFocus it focuses the start button while the start popup is visible, and
        /// otherwise the first plus button. It returns false for every input.
        /// </summary>
        private bool OnControllDialog(XBoxControll controllNumber)
        {
            switch(controllNumber)
            {
                case XBoxControll.ChangeFocus:
                    if (_startPopup.activeSelf)
                    {
                        GUIRefocus.SetGUIFocus(_startButton.gameObject);
                    }
                    else
                    {
                        GUIRefocus.SetGUIFocus(_plusButtons[0].gameObject);
                    }
                    
                    break;
            }

            return false;
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();
            // Both subscriptions are disposed with the view, so they stop when the view is
            // destroyed.
            this.OnEvent<ShowPasswordMiniGamePopupCommand>().Subscribe(ShowHintPopup).DisposeWith(this);
            this.OnEvent<StartMinigameCommand>().Subscribe(StartFindPasswordMinigame).DisposeWith(this);
        }

        public override void Bind()
        {
            base.Bind();
            this.BindButtonToHandler(_startButton, OnStartButtonClicked);
            this.BindButtonToHandler(_closePasswordHintPopup, OnCloseHintPopupClicked);
            this.BindButtonToHandler(_answerCheckButton, CheckAnswer);
            this.BindButtonToHandler(_closeLockPopupButton, OnCloseLockPopupClicked);

            // Binding each plus/minus buttons
            this.BindButtonToHandler(_minusButtons[0], () => PasswordNumberMinus(0));
            this.BindButtonToHandler(_minusButtons[1], () => PasswordNumberMinus(1));
            this.BindButtonToHandler(_minusButtons[2], () => PasswordNumberMinus(2));
            this.BindButtonToHandler(_minusButtons[3], () => PasswordNumberMinus(3));
            this.BindButtonToHandler(_plusButtons[0], () => PasswordNumberPlus(0));
            this.BindButtonToHandler(_plusButtons[1], () => PasswordNumberPlus(1));
            this.BindButtonToHandler(_plusButtons[2], () => PasswordNumberPlus(2));
            this.BindButtonToHandler(_plusButtons[3], () => PasswordNumberPlus(3));
        }

        #region Publish Function
        private void StartFindPasswordMinigame(StartMinigameCommand cmd)
        {
            // Commands for other minigame categories are ignored, leaving this view's state
            // untouched.
            if (cmd.MinigameCategory != MinigameCategory.FindPassword)
                return;

            _answer = cmd.Password;
            // A new round starts on the start popup with the lock panel hidden, even if the lock
            // was open from an earlier round.
            _pnlLockPopup.SetActive(false);
            _startPopup.SetActive(true);

            _minigameNumber = cmd.MinigameNumber;
            // These Lua variables are the saved record of the active minigame.
            // OnLoadGameDataCompletedEvent reads them back, and ShowResult resets them on success.
            DialogueLua.SetVariable("LastMinigameCategory", MinigameCategory.FindPassword.ToString());
            DialogueLua.SetVariable("LastMinigameNumber", _minigameNumber);
            DialogueLua.SetVariable("LastMinigameGoal", _answer);

            // Every dial starts at "0", so a fresh round shows 0000.
            for (int i = 0; i < _passwordNumbers.Length; i++)
            {
                _passwordNumbers[i].text = "0";
            }

            _uidepthChangeCallback = OnStartButtonClicked;

            FindPasswordMinigameUI.IsActive = true;
        }



        private void ShowHintPopup(ShowPasswordMiniGamePopupCommand cmd)
        {
            Debug.Log("Hint Popup");
            _closeHintPopupCallback = cmd.CloseCallback;

            StringBuilder sbText = new StringBuilder();
            // The localization key is the prefix plus gdeKey, so a gdeKey of "3" looks up
            // "Local_PasswordHint_3". The Book case writes the same text onto both pages.
            sbText.Clear().Append("Local_PasswordHint_").Append(cmd.gdeKey);
            Debug.Log("hint type : " + cmd.hintType);
            // A hintType that matches no case shows nothing and leaves the depth callback
            // unchanged, but IsActive is still set true below.
            switch (cmd.hintType)
            {
                case "Book":
                    _passwordHintBookLeft.text = ResourceManager.GetLocalizedText(sbText.ToString());
                    _passwordHintBookRight.text = ResourceManager.GetLocalizedText(sbText.ToString());
                    _passwordHintBookPopup.SetActive(true);

                    _passwordHintPopup.SetActive(true);
                    _uidepthChangeCallback = OnCloseHintPopupClicked;
                    break;
                case "Memo":
                    _passwordHintMemo.text = ResourceManager.GetLocalizedText(sbText.ToString());
                    _passwordHintMemoPopup.SetActive(true);

                    _passwordHintPopup.SetActive(true);
                    _uidepthChangeCallback = OnCloseHintPopupClicked;
                    break;
                case "WoodBoard":
                    _passwordHintWoodBoard.text = ResourceManager.GetLocalizedText(sbText.ToString());
                    _passwordHintWoodBoardPopup.SetActive(true);

                    _passwordHintPopup.SetActive(true);
                    _uidepthChangeCallback = OnCloseHintPopupClicked;
                    break;
                // Opens the dial panel without the hint container. The digits are not reset here,
                // so values from earlier turns of the same round remain.
                case "Lock":
                    _pnlLockPopup.SetActive(true);
                    GUIRefocus.SetGUIFocus(_plusButtons[0].gameObject);
                    _uidepthChangeCallback = OnCloseLockPopupClicked;
                    break;
            }
            FindPasswordMinigameUI.IsActive = true;
        }





        private void ShowResult(bool comeFromSuccess = false)
        {
            // Success path. It shows the numbered message, plays the unlock sound and publishes
            // the finish command and success event.
            if (comeFromSuccess)
            {
                this.Publish(new MinigameMessageCommand { Message = string.Format("MinigameMessage_{0}", MINIGAME_MESSAGE_BASE_NUMBER + (_minigameNumber - 1)) });
                this.Publish(new PlayUIEffectSoundCommand { SoundName = "Unlock_02" });
                this.Publish(new FinishMinigameCommand());
                this.Publish(new MinigameSuccessEvent());
                // Clears the shared start callback so a later start click does not rerun it.
                OnStartButtonClickCallback = null;

                // Resets the saved record so that loading a save made after this point does not
                // restore a finished minigame.
                DialogueLua.SetVariable("LastMinigameCategory", string.Empty);
                DialogueLua.SetVariable("LastMinigameGoal", string.Empty);
                DialogueLua.SetVariable("LastMinigameNumber", 0);
            }
            else
            {
                // Failure path. It uses a fixed message and sound, and leaves the lock panel open
                // with its digits unchanged so the player can keep adjusting.
                this.Publish(new MinigameMessageCommand { Message = "MinigameMessage_17" });
                this.Publish(new PlayUIEffectSoundCommand { SoundName = "passwordgame_fail_07" });
            }
        }
        #endregion

        #region UI Binding Function
        void OnStartButtonClicked()
        {
            Debug.Log("OnStartButtonClicked");
            if (OnStartButtonClickCallback != null)
                OnStartButtonClickCallback();

            _startPopup.SetActive(false);

            // Clicking start hides the start popup and marks the minigame UI inactive. The lock
            // panel is opened later by a "Lock" hint command.
            FindPasswordMinigameUI.IsActive = false;
        }

        private void OnCloseLockPopupClicked()
        {
            _pnlLockPopup.SetActive(false);
            Debug.Log("OnCloseLockPopupClicked");
            // The view closes before the opener's callback runs. The callback is then cleared, so
            // only the first close after an opening triggers it.
            FindPasswordMinigameUI.ExecuteClose();

            if (_closeHintPopupCallback != null)
            {
                _closeHintPopupCallback();
                _closeHintPopupCallback = null;
            }
        }

        private void OnCloseHintPopupClicked()
        {
            Debug.Log("OnCloseHintPopupClicked");
            _passwordHintPopup.SetActive(false);
            // All three sub-panels are hidden whichever one was shown, so the next ShowHintPopup
            // starts with only its own panel active.
            _passwordHintBookPopup.SetActive(false);
            _passwordHintMemoPopup.SetActive(false);
            _passwordHintWoodBoardPopup.SetActive(false);
            FindPasswordMinigameUI.ExecuteClose();

            if (_closeHintPopupCallback != null)
            {
                _closeHintPopupCallback();
                _closeHintPopupCallback = null;
            }
        }

        public void CheckAnswer()
        {
            // Convert Array 4 Numbers to string
            _sb.Clear().Append(_passwordNumbers[0].text).Append(_passwordNumbers[1].text).Append(_passwordNumbers[2].text).Append(_passwordNumbers[3].text);

            // string.Equals is ordinal, and a null _answer never matches. Dials showing 1, 0, 7, 3
            // build "1073", and only an answer of exactly "1073" succeeds.
            ShowResult(string.Equals(_answer, _sb.ToString()));
        }

        public void PasswordNumberPlus(int numberIndex)
        {
            int current;
            
            // The digit is read back from its label text. For example 9 plus one wraps to 0. If
            // the text is not an integer, an error is logged and the label is left as it is.
            if (int.TryParse(_passwordNumbers[numberIndex].text, out current))
            {
                current += 1;
                if (current > 9)
                    current = 0;

                _passwordNumbers[numberIndex].text = _sb.Clear().Append(current).ToString();
            }
            else
            {
                Debug.LogError("int.TryParse fail. check the password text");
            }
        }

        public void PasswordNumberMinus(int numberIndex)
        {
            int current;
            // Mirror of PasswordNumberPlus: 0 minus one wraps to 9, and a label that will not
            // parse is logged and left unchanged.
            if (int.TryParse(_passwordNumbers[numberIndex].text, out current))
            {
                current -= 1;
                if (current < 0)
                    current = 9;

                _passwordNumbers[numberIndex].text = _sb.Clear().Append(current).ToString();
            }
            else
            {
                Debug.LogError("int.TryParse fail. check the password text");
            }
        }
        #endregion

        protected override void OnLoadGameDataCompletedEvent()
        {
            base.OnLoadGameDataCompletedEvent();
            // The answer and number are restored only when the saved category is FindPassword.
            // ShowResult resets the category to empty on success, so a finished minigame is not
            // restored.
            var minigameCategoryLastResult = DialogueLua.GetVariable("LastMinigameCategory");
            if (string.Equals(minigameCategoryLastResult.AsString, MinigameCategory.FindPassword.ToString()))
            {
                var lastResult = DialogueLua.GetVariable("LastMinigameGoal");
                var currentOption = DialogueLua.GetVariable("LastMinigameNumber");

                _answer = lastResult.AsString;
                _minigameNumber = currentOption.AsInt;

                Debug.LogFormat("Last Minigame goal : {0}, number : {1}", _answer, _minigameNumber);

                // Warns when the restored answer is empty or nil. CheckAnswer can never succeed
                // until a new StartMinigameCommand sets the answer.
                if (MMTools.IsNullOrEmptyOrNil(_answer))
                {
                    Debug.LogWarning("answer is nil in Lua Variable. Check");
                }
            }
        }
    }        
}
