/*
 * Runs the letter-reading minigame screen. A ReadLetter start command lays out up to six keyword
 * bars over the cursive letters listed for that minigame number, then shows a start popup. The
 * start button opens the letter panel, resets the cursor and publishes PrepareMinigameCommand with
 * the cursor's move routine as its start callback. While the game is flagged active, a success
 * event fades the bars and letters out and the full localized text in, then enables paging.
 * Closing publishes FinishMinigameCommand and restores the layout. Failures play a sound and
 * publish a game-over message, and controller buttons are routed through OnControllDialog.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using Welravia;
using TMPro;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    /// <summary>
    /// Inspector data for one minigame: its number, a line count that picks which letter lines stay
    /// visible, and the cursive letter objects the keyword bars are laid over, in bar order.
    /// </summary>
    [System.Serializable]
    public struct LetterSettingInfo
    {
        [SerializeField]
        private int minigameNumber;
        public int MinigameNumber { get { return minigameNumber; } set { minigameNumber=value; } }
        [SerializeField]
        private int letterLength;
        public int LetterLength { get { return letterLength; } set { letterLength=value; } }
        [SerializeField]
        private List<GameObject> cursiveLetters;
        public List<GameObject> CursiveLetters { get { return cursiveLetters; } set { cursiveLetters=value; } }
    }

    public class ReadLetterMinigameUIView : ReadLetterMinigameUIViewBase
    {
        /// <summary>
        /// Offset added to the minigame number to build the game-over message key, so minigame 2
        /// yields "MinigameMessage_3".
        /// </summary>
        private const int BASE_GAMEMESSAGE_NUMBER = 1;
        
        private StringBuilder _sb;

        private GameObject _startPopup;
        private TextMeshProUGUI _guideText;
        private Button _minigameStartButton;

        private GameObject _pnlLetter;
        private LetterCursorView _cursor;
        private Button _closeButton;
        private CanvasGroup _cursiveLettersCanvasGroup;
        private CanvasGroup _keywordBarsCanvasGroup;
        private TextMeshProUGUI _fullText;
        private Button _nextPageButton, _prevPageButton;
        private TextMeshProUGUI _pageText;
        private int _maxPage;

        [SerializeField]
        private GameObject[] _fifthAndSixthLines;
        [SerializeField]
        private GameObject[] _seventhAndEighthLines;
        [SerializeField]
        private List<LetterSettingInfo> _infos;

        private RectTransform[] _bars;
        private RectTransform[] _keywordTexts;
        private BoxCollider2D[] _colliders;

        /// <summary>
        /// Number of keyword bar and keyword text children looked up in Awake (Bar_1..Bar_6,
        /// Keyword_1..Keyword_6), and so the most bars one letter can use.
        /// </summary>
        private const int _maxKeywordCount = 6;

        /// <summary>
        /// Set while a round is in progress; success events are ignored unless it is true.
        /// </summary>
        private bool _isReadLetterGameActive = false;

        private int _minigameNumber;
        private Button _skipButton;

        protected override void Awake()
        {
            base.Awake();

            _sb = new StringBuilder();

            // All panels and widgets are found by child path under uiContainer, so renaming a
            // child in the prefab breaks these lookups.
            _startPopup = uiContainer.transform.Find($"PnlStartPopup").gameObject;
            _guideText = _startPopup.transform.Find("GuideText").GetComponent<TextMeshProUGUI>();
            _minigameStartButton = _startPopup.transform.Find("ButtonStart").GetComponent<Button>();

            _pnlLetter = uiContainer.transform.Find("PnlLetter").gameObject;
            _cursor = _pnlLetter.transform.Find("PnlGame/Cursor").GetComponent<LetterCursorView>();
            _closeButton = _pnlLetter.transform.Find("CloseButton").GetComponent<Button>();
            _keywordBarsCanvasGroup = _pnlLetter.transform.Find("PnlGame").GetComponent<CanvasGroup>();
            _cursiveLettersCanvasGroup = _pnlLetter.transform.Find("CursiveLetters").GetComponent<CanvasGroup>();
            _fullText = _pnlLetter.transform.Find("FullText").GetComponent<TextMeshProUGUI>();
            _nextPageButton = _pnlLetter.transform.Find("ButtonNextPage").GetComponent<Button>();
            _prevPageButton = _pnlLetter.transform.Find("ButtonPrevPage").GetComponent<Button>();
            _pageText = _pnlLetter.transform.Find("TextPage").GetComponent<TextMeshProUGUI>();

            _bars = new RectTransform[_maxKeywordCount];
            _colliders = new BoxCollider2D[_maxKeywordCount];
            for (int i = 0; i < _maxKeywordCount; ++i)
            {
                // For i = 0 this builds "PnlGame/KeywordBars/Bar_1"; bar names are 1-based while
                // the arrays are 0-based.
                _sb.Clear().Append("PnlGame/KeywordBars/Bar_").Append(i + 1);
                _bars[i] = _pnlLetter.transform.Find(_sb.ToString()).GetComponent<RectTransform>();
                _colliders[i] = _bars[i].transform.GetComponent<BoxCollider2D>();
            }

            _keywordTexts = new RectTransform[_maxKeywordCount];
            for (int i = 0; i < _maxKeywordCount; ++i)
            {
                _sb.Clear().Append($"PnlGame/Keyword_").Append(i + 1);
                _keywordTexts[i] = _pnlLetter.transform.Find(_sb.ToString()).GetComponent<RectTransform>();
            }

            _maxPage = 0;

            // Registers CloseLetter as the action the base class keeps for UI depth changes.
            _uiDepthChangedAction = CloseLetter;

            _skipButton = _startPopup.transform.Find("ButtonSkip").GetComponent<Button>();
            // The skip button starts hidden and is not bound to a handler here.
            _skipButton.gameObject.SetActive(false);
        }

        public override void Bind()
        {

            base.Bind();
            this.BindButtonToHandler(_closeButton, CloseLetter);
            this.BindButtonToHandler(_minigameStartButton, StartReadLetterMinigame);
            this.BindButtonToHandler(_nextPageButton, ChangeNextPage);
            this.BindButtonToHandler(_prevPageButton, ChangePrevPage);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // Only ReadLetter starts are handled; the command's minigame number selects the letter
            // layout.
            OnEvent<StartMinigameCommand>()
                .Where(cmd => cmd.MinigameCategory == MinigameCategory.ReadLetter)
                .Subscribe(cmd =>
                {                    
                    // Hands the fail reset to MinigameUIView, so a failed round returns to the
                    // start popup with the current letter layout kept, since that reset does not
                    // call SetTheLetter.
                    MinigameUIView.CallbackBetweenFadeWhenMinigameFail = ResetLetterMinigameWhenMinigameFail;

                    PrepareLetterMinigame(cmd.MinigameNumber);
                })
                .DisposeWith(this);

            OnEvent<MinigameSuccessEvent>()
                .Where(_ => _isReadLetterGameActive)
                .Subscribe(_ =>
                {
                    SuccessHandler();
                })
                .DisposeWith(this);

            // First().Repeat() resubscribes after each event, so every ReadLetterFailEvent plays
            // the fail sound and publishes a game-over message keyed by the current minigame
            // number.
            OnEvent<ReadLetterFailEvent>().First().Repeat().Subscribe(_ =>
                {
                    this.Publish(new PlayUIEffectSoundCommand() { SoundName = "lettergame_fail_02" });
                    this.Publish(new MinigameOverEvent() { MinigameMessageKey = string.Format($"MinigameMessage_{BASE_GAMEMESSAGE_NUMBER + _minigameNumber}") });
                });
        }

        protected override void Initialize()
        {
            base.Initialize();

            ReadLetterMinigameUI.PopupType = PopupType.NewScreen;
        }

        protected override void OnActive()
        {
	        base.OnActive();	        
	        
	        // Switches the game status to Minigame whenever the screen becomes active;
	        // ShowFullText later asks for the previous status back.
	        this.Publish(new GameStatusChangeCommand() { NextStatus = GameStatus.Minigame });
	        
	        Localize();

	        // Registers this view's handler with the controller singleton and requests a focus
	        // change, which OnControllDialog answers by focusing the start button.
	        XBoxController.instance.isUIAxisMove = true;
	        XBoxController.instance.RegisterFocusDialog(OnControllDialog); 
	        XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }

        protected override void OnInactive()
        {
            base.OnInactive();

            // Skips the controller cleanup when the singleton is null.
            if (XBoxController.instance != null)
            {
                XBoxController.instance.isUIAxisMove = false;
	            XBoxController.instance.UnregisterFocusDialog(OnControllDialog);
                XBoxController.instance.Controll(XBoxControll.ChangeFocus);   
            }
        }

        /// <summary>
        /// Maps controller input to this screen: LB and RB page only while the matching page button
        /// is visible, and A is forwarded to the cursor only once the start popup is hidden. Cancel
        /// returns true without doing anything; the other cases return false.
        /// </summary>
        bool OnControllDialog(XBoxControll controllNumber)
        {        
	        if (controllNumber == XBoxControll.ChangeFocus)
	        {
		      GUIRefocus.SetGUIFocus(_minigameStartButton.gameObject);   
	        }
	        else if (controllNumber == XBoxControll.PressLB)
	        {
		        if (_prevPageButton.gameObject.activeSelf)
		        {
			        ChangePrevPage();   
		        }
	        }
	        else if (controllNumber == XBoxControll.PressRB)
	        {
		        if (_nextPageButton.gameObject.activeSelf)
		        {
			        ChangeNextPage();   
		        }
	        }
	        else if (controllNumber == XBoxControll.Cancel)
	        {
		        return true;
	        }
	        else if (controllNumber == XBoxControll.PressAButton)
	        {
		        if (!_startPopup.activeSelf)
		        {
		          return _cursor.OnControllDialog(controllNumber);    
		        }
	        }
	        
	        return false;
        }
        
        private void Localize()
        {
            _guideText.text = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_LetterGame_GuideText);

        }

        /// <summary>
        /// Called for each ReadLetter start: stores the number for fail messages, locks the close
        /// button, lays out the letter, then shows the screen with only the start popup visible.
        /// </summary>
        private void PrepareLetterMinigame(int minigameNumber)
        {
            _minigameNumber = minigameNumber;

            _closeButton.interactable = false;

            _isReadLetterGameActive = true;
            SetTheLetter(minigameNumber);

            ReadLetterMinigameUI.ExecuteShow();

            _pnlLetter.SetActive(false);
            _startPopup.SetActive(true);
        }

        /// <summary>
        /// Bound to the start button; the round begins when the minigame system invokes the
        /// cursor's StartCursorMove callback.
        /// </summary>
        private void StartReadLetterMinigame()
        {
            Debug.Log("StartReadLetterMinigame");

            _startPopup.SetActive(false);
            _pnlLetter.SetActive(true);
            _cursor.ResetCursor();

            this.Publish(new PrepareMinigameCommand() { MinigameStartCallback = _cursor.StartCursorMove});

            // Clears UI focus once the letter panel is showing.
            GUIRefocus.SetGUIFocus(null);
        }

        private void ResetLetterMinigameWhenMinigameFail()
        {
            _closeButton.interactable = false;

            _cursor.ResetCursor();

            ReadLetterMinigameUI.ExecuteShow();

            _pnlLetter.SetActive(false);
            _startPopup.SetActive(true);
            
            XBoxController.instance.Controll(XBoxControll.ChangeFocus);
        }

        /// <summary>
        /// Turns the flag off, re-shows every letter line (the default line count 4 makes
        /// SetLetterLengthActive touch both line groups) and hides the paging controls.
        /// </summary>
        private void ResetLetterMinigame()
        {
            _isReadLetterGameActive = false;
            _closeButton.interactable = false;

            SetLetterLengthActive(true);

            _prevPageButton.gameObject.SetActive(false);
            _nextPageButton.gameObject.SetActive(false);
            _pageText.gameObject.SetActive(false);
        }

        /// <summary>
        /// The flag is cleared before the coroutine starts, so a second success event during the
        /// reveal is filtered out.
        /// </summary>
        private void SuccessHandler()
        {
            _isReadLetterGameActive = false;

	        GUIRefocus.SetGUIFocus(_closeButton.gameObject);
	        
            StartCoroutine(ShowFullText());
        }

        /// <summary>
        /// Toggles the extra letter lines by line count: 4 affects the fifth-to-eighth lines, 5 or
        /// 6 only the seventh and eighth, and above 6 nothing. With active = false, a count of 6
        /// hides lines seven and eight.
        /// </summary>
        private void SetLetterLengthActive(bool active, int lineNumber = 4)
        {
            if(lineNumber <= 6)
            {
                for(int i = 0; i < _seventhAndEighthLines.Length; ++i)
                {
                    _seventhAndEighthLines[i].SetActive(active);
                }

                if(lineNumber == 4)
                {
                    for(int i = 0; i < _fifthAndSixthLines.Length; ++i)
                    {
                        _fifthAndSixthLines[i].SetActive(active);
                    }
                }
            }
        }

        private void SetTheLetter(int miniGameNumber)
        {
            // GetLetterLength searches the same list by minigame number, so the line count and bar
            // layout come from the same entry.
            int letterLength = GetLetterLength(miniGameNumber);
            SetLetterLengthActive(false, letterLength);

            _cursor.MiniGameNumber = miniGameNumber;
            _cursor.LetterLength = letterLength;

            // For minigame 3 this loads "Local_LetterGame_FullText_3"; alpha 0 keeps the text
            // hidden until the success fade.
            _sb.Clear().Append("Local_LetterGame_FullText_").Append(miniGameNumber);
            _fullText.alpha = 0;
            _fullText.text = ResourceManager.GetLocalizedText(_sb.ToString());

            // Both groups are faded to 0 by ShowFullText, so they are restored to full opacity for
            // each new letter.
            _keywordBarsCanvasGroup.alpha = 1;
            _cursiveLettersCanvasGroup.alpha = 1;
            LetterSettingInfo info = new LetterSettingInfo();
            try
            {
                info = _infos.Find(q => q.MinigameNumber == miniGameNumber);
            }
            catch(System.ArgumentException)
            {
                Debug.LogError("Wrong with Letter Setting Info. Check minigameNumber");
                return;
            }

            // Bars past the letter's cursive letter count are hidden; if a letter lists more than
            // six, only the first six get bars.
            for(int i = 0; i < _bars.Length; ++i)
            {
                if(i >= info.CursiveLetters.Count)
                {
                    _bars[i].gameObject.SetActive(false);
                    continue;
                }

                Debug.Log("Activated KeywordBar : " + info.CursiveLetters[i].gameObject.name);

                _bars[i].gameObject.SetActive(true);
                RectTransform letterRect = new RectTransform();
                letterRect = info.CursiveLetters[i].GetComponent<RectTransform>();
                _bars[i].anchoredPosition3D = letterRect.anchoredPosition3D;
                // Each bar is 60 wider than its letter and its collider 20 narrower than the bar,
                // so a 200-wide letter gets a 260 bar with a 240 collider, keeping the original
                // collider height.
                _bars[i].SetWidth(letterRect.rect.width + 60f);
                _colliders[i].size = new Vector2(_bars[i].GetWidth() - 20f, _colliders[i].size.y);

                _keywordTexts[i].anchoredPosition3D = letterRect.anchoredPosition3D;
                _keywordTexts[i].SetWidth(letterRect.rect.width + 60f);

                // Passes the cursive letter and minigame number to the keyword bar at the same
                // index in the view model collection.
                ReadLetterMinigameUI.KeywordBarCollection[i].CursiveLetter = info.CursiveLetters[i];
                ReadLetterMinigameUI.KeywordBarCollection[i].MinigameNumber = info.MinigameNumber;
            }
        }

        private int GetLetterLength( int miniGameNumber )
        {
            return _infos.Find( q => q.MinigameNumber == miniGameNumber ).LetterLength;
        }

        private void OnSkipClicked()
        {
            // Restores the previous game status before closing, as the normal success path does at
            // the end of ShowFullText.
            this.Publish(new GameStatusChangeToPrevStatusCommand());

            CloseLetter();
        }

        /// <summary>
        /// Bound to the close button and used as the depth-change action; closes the screen,
        /// reports the minigame finished and resets the layout.
        /// </summary>
        private void CloseLetter()
        {
            ReadLetterMinigameUI.ExecuteClose();

            this.Publish(new FinishMinigameCommand() {});
            ResetLetterMinigame();
        }

        IEnumerator ShowFullText()
        {
            // Reads the page count from the text already set in SetTheLetter and starts display on
            // page 1.
            _maxPage = _fullText.textInfo.pageCount;
            _fullText.pageToDisplay = 1;
            _pageText.text = $"{_fullText.pageToDisplay}/{_maxPage}";

            // Waits 2 seconds, then fades bars and cursive letters out while the full text fades
            // in, all over 1.5 seconds; close is enabled only after the fades, 3.5 seconds in all.
            yield return new WaitForSeconds(2f);
            DG.Tweening.ShortcutExtensions46.DOFade(_keywordBarsCanvasGroup, 0, 1.5f);
            DG.Tweening.ShortcutExtensions46.DOFade(_cursiveLettersCanvasGroup, 0, 1.5f);
            DG.Tweening.ShortcutExtensionsTextMeshProUGUI.DOFade(_fullText, 1, 1.5f);
            yield return new WaitForSeconds(1.5f);
            _closeButton.interactable = true;

            // Starting on page 1, the previous button stays hidden; next and the page counter
            // appear only when there is more than one page.
            if(_maxPage > 1)
            {
                _prevPageButton.gameObject.SetActive(false);
                _nextPageButton.gameObject.SetActive(true);
                _pageText.gameObject.SetActive(true);
            }
            else
            {
                _prevPageButton.gameObject.SetActive(false);
                _nextPageButton.gameObject.SetActive(false);
                _pageText.gameObject.SetActive(false);
            }

            this.Publish(new GameStatusChangeToPrevStatusCommand());
        }

        /// <summary>
        /// Steps back one page, clamped to 1, where the previous button hides; next is always
        /// re-shown. From page 2 of 3 this shows page 1 and "1/3".
        /// </summary>
        private void ChangePrevPage()
        {
            int nextPage = _fullText.pageToDisplay;
            nextPage--;
            if(nextPage <= 1)
            {
                _prevPageButton.gameObject.SetActive(false);
                nextPage = 1;
            }

            _nextPageButton.gameObject.SetActive(true);
            _fullText.pageToDisplay = nextPage;
            _pageText.text = $"{nextPage}/{_maxPage}";
        }

        /// <summary>
        /// Steps forward one page, clamped to _maxPage, where the next button hides; previous is
        /// always re-shown. From page 2 of 3 this shows page 3 and "3/3".
        /// </summary>
        private void ChangeNextPage()
        {
            int nextPage = _fullText.pageToDisplay;
            nextPage++;
            if(nextPage >= _maxPage)
            {
                _nextPageButton.gameObject.SetActive(false);
                nextPage = _maxPage;
            }

            _prevPageButton.gameObject.SetActive(true);
            _fullText.pageToDisplay = nextPage;
            _pageText.text = $"{nextPage}/{_maxPage}";
        }
    }
}
