/*
 * Runs the letter-reading minigame cursor: it sweeps left to right across each line of the letter,
 * and the player must touch or press A while it overlaps the current keyword bar. Unity 2D trigger
 * callbacks track the overlap, EasyTouch events and the pad set touch flags, and Update turns a
 * touch that lands off a bar into a failure. Bars are taken in order from Bar_1 to Bar_6; a hit
 * reveals the bar's keyword and moves on to the next bar when the cursor leaves it, while passing
 * a bar untouched fails. Completing LetterLength lines publishes MinigameSuccessEvent; a failure
 * publishes ReadLetterFailEvent after half a second and slows the next try.
 */
namespace Welravia
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
	using UniRx;
    using uFrame.Kernel;
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;
    using HedgehogTeam.EasyTouch;
    using DG.Tweening;

    public class LetterCursorView : LetterCursorViewBase
    {
		/// <summary>
		/// Each entry is a comma-separated list of speed factors, one per line, for the minigame
		/// numbered one higher than the entry's index.
		/// </summary>
		[SerializeField]
		private List<string> _speedsPerQuest = null;
		[SerializeField]
		private List<LinePosition> _linePosition = null;
		[SerializeField]
		private List<LinePosition> _memoLinePosition = null;

		private const int MAX_KEYWORDBAR_COUNT = 6;
		private const float	CURSOR_START_X_POS	= -325f;
		private const float DEFAULT_SPEED = 320f;
		private const float NERF_SPEED_BALANCE = .07f;

		private int _miniGameNumber;
		private int _letterLength;


		private int _lineNum;

		private string[] _speedPerLine;

		private Vector3 _curPos;
		private Vector3 _targetPos;

		private float _speed;

		private bool _shouldCursorMove;
		private bool _isSuccess;

		private KeywordBarView[] _keywordBars;
		private KeywordBarView _curKeywordBarView;
		private RectTransform _cursorRectTransform;
		private int _curKeywordBarNumber;
		private bool _curKeywordBarTouchSuccess;

		private bool _hasReceiveTouch;
		private bool _isTouchAvailable;
		private bool _isCursorOnKeywordBar;

		private bool _isPressTouchButton;
		private int _trialCount;

		public int MiniGameNumber
		{
			get
			{
				return _miniGameNumber;
			}
			set
			{
				_miniGameNumber = value;
			}
		}

		public int LetterLength
		{
			get
			{
				return _letterLength;
			}
			set
			{
				_letterLength = value;
			}
		}

		private void Awake()
		{
			_keywordBars = new KeywordBarView[MAX_KEYWORDBAR_COUNT];
			for (int i = 0; i < MAX_KEYWORDBAR_COUNT; i++)
			{
				_keywordBars[i] = transform.parent.Find($"KeywordBars/Bar_{i + 1}").GetComponent<KeywordBarView>();
			}
			_cursorRectTransform = GetComponent<RectTransform>();
			_trialCount = 0;
		}

		private void OnEnable()
		{
			EasyTouch.On_UIElementTouchUp += UITouchUp;
			EasyTouch.On_OverUIElement += UITouchDown;
		}

		private void OnDisable()
		{
			EasyTouch.On_UIElementTouchUp -= UITouchUp;
			EasyTouch.On_OverUIElement -= UITouchDown;
			_isSuccess = false;
		}

		/// <summary>
		/// An A press registers only while touches are accepted, but it is consumed either way
		/// until the game is won; after success A passes through.
		/// </summary>
		public bool OnControllDialog(XBoxControll controllNumber)
		{
			if (controllNumber == XBoxControll.PressAButton)
			{
				if (_isSuccess == true)
				{
					return false;
				}
				if (_isTouchAvailable == true)
				{
					_isPressTouchButton = true;
				}
				return true;
			}
			return false;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			EasyTouch.On_UIElementTouchUp -= UITouchUp;
			EasyTouch.On_OverUIElement -= UITouchDown;
		}

		private void UITouchUp(Gesture gesture)
		{
			_hasReceiveTouch = false;
		}

		private void UITouchDown(Gesture gesture)
		{
			if (_isTouchAvailable == true)
			{
				_hasReceiveTouch = true;
			}
			else
			{
				_hasReceiveTouch = false;
			}
		}
        public override void Update()
        {
            base.Update();

			// A touch while the cursor is over no bar counts as a miss. ReadLetterFailed calls
			// Stop before its first yield, which clears both touch flags and disables touch in the
			// same frame, so this does not fire again on the next frame.
			if (_isCursorOnKeywordBar == false)
            {
				if (_hasReceiveTouch == true || _isPressTouchButton == true)
				{
					Debug.Log("Touch elsewhere. Fail");
					StartCoroutine(ReadLetterFailed());
					return;
				}
			}
            if (_shouldCursorMove == true)
            {
                _cursorRectTransform.anchoredPosition3D = new Vector3(_cursorRectTransform.anchoredPosition.x + Time.smoothDeltaTime * _speed, _cursorRectTransform.anchoredPosition.y, 0);
			}
			// Moving past the line's end x completes a line; the _lineNum < LetterLength check
			// stops repeated completion after success sets LetterLength to 0.
			if (_cursorRectTransform.anchoredPosition3D.x > _targetPos.x && _lineNum < LetterLength)
			{
				OnCursorMoveComplete();
			}
		}

		private void OnTriggerEnter2D(Collider2D coll)
		{
			Debug.Log("TriggerEnter " + coll.gameObject.name);
			_isCursorOnKeywordBar = true;
		}

		private void OnTriggerStay2D(Collider2D coll)
		{

            // Only the current bar counts. KeywordBarTouched calls Stop at once, and Stop clears
            // the touch flags, so a held touch does not trigger again on later frames.
            if (_hasReceiveTouch == true || _isPressTouchButton == true)
			{
				if (String.Equals(coll.gameObject.name, _curKeywordBarView.gameObject.name))
				{
					Debug.Log($"Clear/ KeywordBar Name : {_curKeywordBarView.gameObject.name}");
					this.Publish(new PlayUIEffectSoundCommand { SoundName = "PaperFlip_03" });
					StartCoroutine(KeywordBarTouched());
				}
			}
        }

		private void OnTriggerExit2D(Collider2D coll)
		{
			Debug.Log("TriggerExit : " + coll.gameObject.name);
            // After a hit, leaving any collider re-enables touch and moves on to the next bar;
            // leaving the current bar without a hit fails the attempt.
            if (_curKeywordBarTouchSuccess == true)
            {
                _curKeywordBarTouchSuccess = false;
                _isTouchAvailable = true;

                SetCurrentKeywordBar();
            }
            else if (String.Equals(coll.gameObject.name, _curKeywordBarView.gameObject.name))
            {
				Debug.LogFormat("You didn't touch {0}. Fail", _curKeywordBarView.gameObject.name);
				StartCoroutine(ReadLetterFailed());
			}
			_isCursorOnKeywordBar = false;
		}




		public void StartCursorMove()
		{
			_isTouchAvailable = true;
			_shouldCursorMove = true;
		}

        public void ResetCursor()
		{
			Debug.Log("ResetCursor");
			_lineNum = 0;

			_curPos = Vector3.zero;

			_curKeywordBarNumber = 0;

			_shouldCursorMove = false;
			_hasReceiveTouch = false;

			_isPressTouchButton = false;
			_isTouchAvailable = false;

			_curKeywordBarTouchSuccess = false;

			_isCursorOnKeywordBar = false;
			// MiniGameNumber must be at least 1 and no more than the number of entries in
			// _speedsPerQuest. _trialCount is not reset here, so retries keep the slower speed.
			_speedPerLine = _speedsPerQuest[MiniGameNumber - 1].Split(new char[] { ',' });
			SetCurrentKeywordBar();
			SetLineLevelDesign(_lineNum);
		}

		public void Stop(bool shouldMove)
		{
			Debug.Log("Stop cursor");
			_cursorRectTransform.localScale = new Vector3(1, 1, 1);
			_isTouchAvailable = false;
			_hasReceiveTouch = false;
			_isPressTouchButton = false;
			_shouldCursorMove = false;
			_curPos = _cursorRectTransform.anchoredPosition3D;
			// A one-second vertical punch; when shouldMove is true, the cursor resumes moving as
			// the punch ends.
			_cursorRectTransform.DOPunchScale(new Vector3(0, 0.4f, 0), 1, 5, 0).OnComplete(() =>
			{
				if (shouldMove == true)
				{
					_shouldCursorMove = true;
				}
			}).SetAutoKill(true);
		}



		private void OnCursorMoveComplete()
		{
			_lineNum += 1;

			if (_lineNum >= LetterLength)
			{
				// stage finish
				_shouldCursorMove = false;
				_cursorRectTransform.DOKill();

				LetterLength = 0;

				MiniGameNumber = 0;
				_trialCount = 0;

				_isTouchAvailable = false;
				_isSuccess = true;
				this.Publish(new MinigameSuccessEvent { });
			}
			else
			{
				SetLineLevelDesign(_lineNum);
			}
		}

		private void SetLineLevelDesign(int lineNum)
        {
			// A LetterLength of 0 selects the memo line layout instead of the letter line layout.
			_curPos = new Vector3(CURSOR_START_X_POS, LetterLength == 0 ? _memoLinePosition[lineNum].YPosition : _linePosition[lineNum].YPosition, 0);
			_cursorRectTransform.anchoredPosition3D = _curPos;
			_targetPos = new Vector3(LetterLength == 0 ? _memoLinePosition[lineNum].EndXPosition : _linePosition[lineNum].EndXPosition , LetterLength == 0 ? _memoLinePosition[lineNum].YPosition : _linePosition[lineNum].YPosition, 0);

			// Speed is factor × 320 × (1 − 0.07 × trials) and never drops below 320. A factor of
			// 1.5 with 2 failed tries gives 480 × 0.86 = 412.8; with 5 tries, 480 × 0.65 = 312 is
			// raised to 320. The invariant culture makes "1.5" parse the same way in any locale.
			float tmpSpeed = float.Parse(_speedPerLine[lineNum], CultureInfo.InvariantCulture) * DEFAULT_SPEED * (1 - NERF_SPEED_BALANCE * _trialCount);
			_speed = tmpSpeed < DEFAULT_SPEED ? DEFAULT_SPEED : tmpSpeed;
			Debug.Log("_speed : " + _speed);
			Debug.Log("tmpSpeed : " + tmpSpeed);
		}

		private void SetCurrentKeywordBar()
		{
			if (_curKeywordBarNumber >= MAX_KEYWORDBAR_COUNT)
			{
                _isTouchAvailable = false;
				return;
			}
			// An inactive bar disables touch and leaves the counter where it is; past the sixth
			// bar, touch is disabled as well.
			_curKeywordBarView = _keywordBars[_curKeywordBarNumber];

			if (_curKeywordBarView.gameObject.activeInHierarchy == true)
            {
				Debug.LogFormat("Set Current KeywordBar : {0}", _curKeywordBarView.gameObject.name);
				_curKeywordBarNumber++;
			}
			else
            {
				_isTouchAvailable = false;
				Debug.LogFormat("Keywordbar {0} is not activeInHierarchy", _curKeywordBarView.gameObject.name);
			}
		}

        private IEnumerator KeywordBarTouched()
        {
            _curKeywordBarTouchSuccess = true;
            Stop(true);
            _curKeywordBarView.ShowKeywordText();
            // Stop(true) already restarts movement when its one-second punch ends; this sets the
            // flag again after the same second.
            yield return new WaitForSeconds(1f);
            _shouldCursorMove = true;
        }

        private IEnumerator ReadLetterFailed()
        {
            Debug.Log("Letter Minigame fail");
            // Each failure slows later tries; the count returns to 0 only on success.
            _trialCount++;
            Stop(false);
            yield return new WaitForSeconds(.5f);
            this.Publish(new ReadLetterFailEvent());
        }
    }
}
