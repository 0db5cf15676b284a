/*
 * Runs the minigame overlay: a 3-2-1 countdown, an m:ss timer, a press-count goal, fading
 * narration messages and a fail sequence, plus starting and stopping the behaviour trees for the
 * runaway and chasing minigames. All of it is driven by the events subscribed in SubscribeEvent. A
 * run goes PrepareMinigameCommand (countdown, then storing the game-over callback), then timer and
 * goal commands, then either GoalSuccess or time-up. Time-up publishes MinigameOverEvent, whose
 * fail sequence fades the cameras and calls the stored callback. _isMinigameFailed carries over
 * between runs, so the next preparation can show a retry message first.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using GameDataEditor;
using UniRx;
using uFrame.Kernel;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text;

namespace Welravia
{
	public class MinigameUIView : MinigameUIViewBase
	{
		/// <summary>
		/// Static hook called partway through the fail fade, while the screen is black; GoalSuccess
		/// clears it, so it must be set again before each run that needs it.
		/// </summary>
		public static System.Action CallbackBetweenFadeWhenMinigameFail;
		
		
		// Define DOOZY Message.
		private const string DOOZY_RESULTBAR_NAME = "ResultBar";
		
		
		// sound clip
		private const string READY_SOUND_NAME = "Minigame_ReadySound_04";
		
		
		// Message
		private StringBuilder _sb;
		
		
		// fade UI
		private const float _backAlphaMax = (100f / 255f);
		private const float _fadeDuration = 1.0f;
		
		private Image _uiBack;
		private TextMeshProUGUI _narrationText;
		
		/// <summary>
		/// _runninigCoroutine is the whole message sequence and _fadeCoroutine is whichever fade
		/// that sequence is awaiting; ShowMessage stops the pair only when both are set.
		/// </summary>
		private Coroutine _runninigCoroutine;
		private Coroutine _fadeCoroutine;
		
		
		// Timer UI
		private GameObject _timerPanel;
		private GameObject _pnlTimer;
		private Text _timerText;
		private Animator _timerAnim;
		/// <summary>
		/// Seconds left; UpdateMinigameTimer lowers it by 1 each second and EndMinigameTimer sets
		/// it to 0.
		/// </summary>
		private float _remainTime;
		private Coroutine _timerUpdateCoroutine;
		
		
		// Goal UI
		private Text _goalText;
		
		
		// Prepare UI
		private GameObject _prepareTime;
		private Transform[] _seconds;
		
		private const float _defaultDuration = 1.0f;
		private const float _messageWaitTime = 2f;
		
		
		// GameOverCallback
		private System.Action _gameoverCallback;
		
		/// <summary>
		/// Set by the fail sequence and cleared on start or success; PrepareMiniGame reads it to
		/// decide whether to show the retry message before counting down.
		/// </summary>
		private bool _isMinigameFailed;
		
		// Minigame (Runaway, Chasing) Manager TreeSystem
		private GameObject _runaway;
		private Behavior _runawayManagerTree;
		
		
		private GameObject _chasing;
		private Behavior[] _chasingManagerTrees;
		
		
		// Goal Count
		private int _goalMaxCount;
		private int _goalCount;
		
		private MinigameCategory _minigameCategory;
		
		
		protected override void Awake()
		{
			base.Awake();
			
			//Minigame Message
			_sb = new StringBuilder();
			
			// Fade
			_uiBack = transform.Find("Panel").GetComponent<Image>();
			_narrationText = _uiBack.transform.Find("TextBoundary/Text").GetComponent<TextMeshProUGUI>();
			
			// Both start fully transparent, and Fade takes the current alpha as its starting
			// point, so the first fade-in begins from these values.
			_uiBack.color = new Color(0, 0, 0, 0);
			_narrationText.color = new Color(1, 1, 1, 0);
			
			
			// Timer
			_timerPanel = transform.Find("TimerPanel").gameObject;
			_pnlTimer = _timerPanel.transform.Find("PnlTimer").gameObject;
			_timerText = _pnlTimer.transform.Find("Time").GetComponent<Text>();
			_timerAnim = _timerText.gameObject.GetComponent<Animator>();
			
			
			// Goal
			_goalText = _timerPanel.transform.Find("GoalText").GetComponent<Text>();
			
			
			// Prepare
			_prepareTime = _timerPanel.transform.Find("PrepareTime").gameObject;
			_seconds = new Transform[3];
			for (int i = 0; i < 3; i++)
			{
				// For i = 0, 1, 2 this looks up the children named "3", "2" and "1", so
				// PrepareSeconds shows the digits in falling order.
				_sb.Clear().Append(3 - i);
				_seconds[i] = _prepareTime.transform.Find(_sb.ToString());
			}
			_timerText.text = null;
			_goalText.text = null;
			
			
			// Runaway
			_runaway = transform.Find("Runaway").gameObject;
			_runawayManagerTree = _runaway.transform.GetComponent<BehaviorTree>();
			
			// Chasing
			_chasing = transform.Find("Chasing").gameObject;
			_chasingManagerTrees = new Behavior[4];
			var bTrees = _chasing.transform.GetComponentsInChildren<BehaviorTree>();
			// Each of the first four trees found under Chasing is kept only if its Group equals
			// its position; otherwise that slot stays null. At least four trees must be found.
			for (int i = 0; i < 4; ++i)
				if (bTrees[i].Group == i)
					_chasingManagerTrees[i] = bTrees[i];
		}
		
		
		protected override void SubscribeEvent()
		{
			base.SubscribeEvent();
			
			this.OnEvent<MinigameMessageCommand>().Subscribe(a =>
			{
				ShowMessage(a.Message, _defaultDuration);
			}).DisposeWith(this);
			
			this.OnEvent<SetMinigameTimerCommand>().Subscribe(a =>
			{
				StartMinigameTimer(a);
			}).DisposeWith(this);
			
			this.OnEvent<SetMinigameGoalCommand>().Subscribe(a =>
			{
				SetMinigameGoalHandler(a);
			}).DisposeWith(this);
			
			this.OnEvent<MinigameTimeupEvent>().Subscribe(_ =>
			{
				EndMinigameTimer();
			}).DisposeWith(this);
			
			this.OnEvent<FinishMinigameCommand>().Subscribe(_ =>
			{
				EndMinigameTimer(true);
			}).DisposeWith(this);
			
			this.OnEvent<PrepareMinigameCommand>().Subscribe(a =>
			{
				StartCoroutine(PrepareMiniGame(a));
			}).DisposeWith(this);
			
			this.OnEvent<MinigameOverEvent>().Subscribe(a =>
			{
				StartCoroutine(PlayMinigameFail(a));
			}).DisposeWith(this);
			
			this.OnEvent<MinigameSuccessEvent>().Subscribe(_ =>
			{
				GoalSuccess();
			}).DisposeWith(this);
			
			this.OnEvent<StartMinigameCommand>().Subscribe(StartMinigameHandler).DisposeWith(this);
			
			// Only the tree in slot 2 raising FinishChasing shuts the minigame down, and the
			// handler then disables whichever trees match the stored category.
			_chasingManagerTrees[2].RegisterEvent("FinishChasing", EndChasingAndRunawayMinigame);
		}
		
		public override void Bind ()
		{
			base.Bind ();	
		}
		
		protected override void Initialize()
		{
			base.Initialize();
			_uiBack.gameObject.SetActive(false);
		}
		
		#region Runaway & Chasing minigame
		
		private void StartMinigameHandler(StartMinigameCommand cmd)
		{
			Debug.Log("StartMinigame");
			_minigameCategory = cmd.MinigameCategory;
			_isMinigameFailed = false;
			switch(cmd.MinigameCategory)
			{
				case MinigameCategory.Runaway:
					// Writes this view's Runaway object into the global behaviour-tree variable,
					// so trees that read RunawayManager reach it, then activates the object and
					// starts its tree.
					SharedGameObject sObj = (SharedGameObject)GlobalVariables.Instance.GetVariable("RunawayManager");
					sObj.Value = _runaway.gameObject;
					_runaway.SetActive(true);
					_runawayManagerTree.EnableBehavior();
					break;
				case MinigameCategory.Chase:
					SharedGameObject sObj2 = (SharedGameObject)GlobalVariables.Instance.GetVariable("ChasingManager");
					sObj2.Value = _chasing.gameObject;
					_chasing.SetActive(true);
					StartCoroutine(StartChasingMinigame(cmd.MinigameNumber));
					break;
				default:
					break;
			}
		}
		
		private IEnumerator StartChasingMinigame(int minigameNumber)
		{
			// minigameNumber is 1-based: 1 maps to slot 0, and anything outside 1 to 4 (the array
			// length) logs an error and ends without starting a tree.
			if(minigameNumber - 1 < 0 || minigameNumber - 1 >= _chasingManagerTrees.Length)
			{
				Debug.LogError("Wrong Minigame Number. Plz input 1 or 2");
				yield break;
			}
			
			Debug.Log("??");
			
			// Chasing Manager SetActive True
			_chasingManagerTrees[minigameNumber-1].enabled = true;
			
			// Chasing Manager Tree Enable
			_chasingManagerTrees[minigameNumber-1].EnableBehavior();
			
			// The start event is sent one frame after enabling; for minigameNumber 2 it is
			// "Chasing2" sent to slot 1.
			yield return null;
			
			_chasingManagerTrees[minigameNumber-1].SendEvent(string.Format("Chasing{0}", minigameNumber));
		}
		
		private void EndChasingAndRunawayMinigame()
		{
			Debug.Log("End me plz");
			switch(_minigameCategory)
			{
					case MinigameCategory.Chase:
					Debug.Log("Turn off chasing tree");
						for(int i = 0; i < _chasingManagerTrees.Length;++i)
						{
							_chasingManagerTrees[i].DisableBehavior();
							_chasingManagerTrees[i].enabled = false;
						}
						break;
					case MinigameCategory.Runaway:
						_runawayManagerTree.DisableBehavior();
						_runawayManagerTree.enabled = false;
						break;
			}
			
			// Resetting to None turns a second FinishChasing into a no-op until the next
			// StartMinigameCommand.
			_minigameCategory = MinigameCategory.None;
		}
		
		#endregion

		#region Handler
		
		// 미니게임 시작 직전까지 진행한다. 코루틴으로 해서 멈춰두도록 한다.
		private IEnumerator PrepareMiniGame(PrepareMinigameCommand cmd)
		{
			Debug.Log("PrepareMinigame");
			
			// Only after a failed run that has a retry message: shows the message and waits the 2
			// s message time before the countdown.
			if (_isMinigameFailed && !string.IsNullOrEmpty(cmd.MessageAfterGameOver))
			{
				Publish(new MinigameMessageCommand(){Message = cmd.MessageAfterGameOver});
				yield return new WaitForSeconds(_messageWaitTime);
			}
			
			yield return StartCoroutine(PrepareSeconds());
			
			// After the 3 s countdown the start callback runs, and the game-over callback is
			// stored (or cleared to null) for PlayMinigameFail and GoalSuccess to use.
			Debug.Log("Prepare ends");
			// 준비가 끝나면 StartMinigame의 UI가 올라온다.
			if (cmd.MinigameStartCallback != null)
				cmd.MinigameStartCallback();
			
			// 미니게임오버 Callback 집어넣음
			if (cmd.MinigameOverCallback != null)
				_gameoverCallback = cmd.MinigameOverCallback;
			else
				_gameoverCallback = null;
		}
		
		#region 미니시작 준비 연출
		private IEnumerator PrepareSeconds()
		{
			_timerPanel.SetActive(true);
			_prepareTime.SetActive(true);
			Publish(new PlayUIEffectSoundCommand(){SoundName = READY_SOUND_NAME});
			
			for (var i = 0; i < 3; ++i)
			{
				// Kills any punch tween still running on the digit and restores the scale after
				// each second, so a repeated countdown starts from scale 1.
				_seconds[i].DOKill(false);
				_seconds[i].gameObject.SetActive(true);
				_seconds[i].DOPunchScale(new Vector3(0.5f, 0.5f, 0), 1f, 5, 0f);
				yield return new WaitForSeconds(1f);
				_seconds[i].gameObject.SetActive(false);
				_seconds[i].localScale = new Vector3(1,1,1);
			}
			
			_prepareTime.SetActive(false);
			_timerPanel.SetActive(false);
		}
		#endregion
		
		#region 미니게임 실패
		private IEnumerator PlayMinigameFail(MinigameOverEvent cmd)
		{
			Debug.Log("GameOver");
			_isMinigameFailed = true;
			
			// Passing true keeps EndMinigameTimer from publishing another MinigameOverEvent, which
			// would start this sequence again.
			EndMinigameTimer(true);
			
			if(!string.IsNullOrEmpty(cmd.MinigameMessageKey))
			{
				Debug.Log("MinigameOver Message");
				Publish(new MinigameMessageCommand(){Message = cmd.MinigameMessageKey});
				yield return new WaitForSeconds(_messageWaitTime);
			}
			
			// Camera filter
			{
				Publish(new CameraFilterCommand() { Color = Color.black, Duration = 1.5f });
				Publish(new UICameraFilterCommand() { Color = Color.black, Duration = 1.5f});
				// Timeline: black filter over 1.5 s, the static callback at 1.4 s while the screen
				// is dark, the gray filter 0.1 s later over 1.5 s, then the stored game-over
				// callback. That is about 3 s, plus 2 s when a message is shown.
				yield return new WaitForSeconds(1.5f - 0.1f);
			}
			
			if(CallbackBetweenFadeWhenMinigameFail != null)
				CallbackBetweenFadeWhenMinigameFail();
			
			yield return new WaitForSeconds(0.1f);
			
			{
				Publish(new CameraFilterCommand() { Color = Color.gray, Duration = 1.5f});
				Publish(new UICameraFilterCommand() { Color = Color.gray, Duration = 1.5f});
				yield return new WaitForSeconds(1.5f);
			}
			
			if(_gameoverCallback != null)
				_gameoverCallback();
		
		}
		#endregion
		#endregion
		
		#region Fade with Story Message during Minigame
		public void ShowMessage(string messageId, float duration)
		{
			GDEGame_MinigameMessageData data = new GDEGame_MinigameMessageData(messageId);
			
			if (data == null)
			{
				Debug.Log("no minigame message : " + messageId);
				return;
			}
			
			// _fadeCoroutine is never set back to null, so after the first message this check
			// comes down to whether a sequence is still running. Any unfinished sequence is
			// stopped, and the new text fades from the alpha it left behind.
			if (_runninigCoroutine != null && _fadeCoroutine != null)
			{
				StopCoroutine(_runninigCoroutine);
				StopCoroutine(_fadeCoroutine);
				_runninigCoroutine = null;
			}
			_runninigCoroutine = StartCoroutine(ShowMessageSequence(data.message, duration));
		}
		
		/// <summary>
		/// Fades in over 1 s, holds for duration (1 s when started from MinigameMessageCommand),
		/// fades out over 1 s, then hides the panel.
		/// </summary>
		private IEnumerator ShowMessageSequence(string message, float duration)
		{
			string localizedMessage = ResourceManager.GetLocalizedText(message);
			Debug.Log(message + " : " + localizedMessage);
			
			_uiBack.gameObject.SetActive(true);
			_narrationText.text = localizedMessage;
			
			yield return _fadeCoroutine = StartCoroutine(Fade(true, _fadeDuration));
			yield return new WaitForSeconds(duration);
			yield return _fadeCoroutine = StartCoroutine(Fade(false, _fadeDuration));
			
			_uiBack.gameObject.SetActive(false);
			_runninigCoroutine = null;
		}
		
		private IEnumerator Fade(bool fadeIn, float duration)
		{
			Color backColor = _uiBack.color;
			
			float from_back = backColor.a;
			float to_back = fadeIn ? 1 : 0;
			
			float from_text = _narrationText.color.a;
			float to_text = fadeIn ? 1 : 0;
			
			float elapsedTime = 0;
			
			// With duration 1 and 0.25 s frames, step goes 0.25, 0.5, 0.75, 1.0. Mathf.Lerp clamps
			// any step above 1, so a long last frame still ends exactly on the target alpha.
			while (elapsedTime < duration)
			{
				elapsedTime += Time.deltaTime;
				float step = (elapsedTime / duration);
				
				backColor = _uiBack.color;
				Color textColor = _narrationText.color;
				
				backColor.a = Mathf.Lerp(from_back, to_back, step);
				textColor.a = Mathf.Lerp(from_text, to_text, step);
				
				_uiBack.color = backColor;
				_narrationText.color = textColor;
				
				yield return null;
			}
		}		
		#endregion
		
		#region Timer
		public void StartMinigameTimer(SetMinigameTimerCommand cmd)
		{
			_remainTime = cmd.Time;
			// Stopping the old coroutine first means a second SetMinigameTimerCommand resets the
			// time instead of running two countdowns.
			if (_timerUpdateCoroutine != null)
				StopCoroutine(_timerUpdateCoroutine);
			
			_timerUpdateCoroutine = StartCoroutine(UpdateMinigameTimer());
			_timerPanel.SetActive(true);
			_pnlTimer.SetActive(true);
		}
		
		public IEnumerator UpdateMinigameTimer()
		{
			float updatePeriod = 1.0f;
			
			// For 65 s it shows 1:05, drops to 64, waits 1 s, and so on. Blink turns on once the
			// value drops to 10, right after showing 0:11. The last text shown is 0:01; at 0 the
			// loop breaks and MinigameTimeupEvent is published, whose handler calls
			// EndMinigameTimer and, through MinigameOverEvent, the fail sequence.
			while(_remainTime > 0)
			{
				Debug.Log(" remain Time : " + (int)_remainTime);
				_timerText.text = string.Format("{0}:{1:00}", (int)_remainTime / 60, (int)_remainTime % 60);
				_remainTime -= updatePeriod;
				
				if(_remainTime <= 10)
					_timerAnim.SetBool("Blink", true);
				
				yield return new WaitForSeconds(updatePeriod);
				
				if(_remainTime <= 0)
				{
					break;
				}
			}
			Publish(new MinigameTimeupEvent());
		}
		#endregion
		
		#region Goal
		public void SetMinigameGoalHandler(SetMinigameGoalCommand cmd)
		{
			switch(cmd.ControlCommand)
			{
				case MinigameGoalType.SetMaxCount:
					SetGoalMaxCount(cmd.Value);
					break;
				case MinigameGoalType.GoalCountUp:
					GoalCountUp(cmd.Value);
					break;
			}
		}
		public void SetGoalMaxCount(int maxCount)
		{
			_goalMaxCount = maxCount;
			_goalCount = 0;
			
			// Resets the count so progress toward the new maximum starts from zero; the label is
			// the maximum followed by a fixed instruction.
			_goalText.text = _sb.Clear().Append(_goalMaxCount).Append(" 번 누르세요 !").ToString();
			_goalText.gameObject.SetActive(true);
		}
		
		public void GoalCountUp(int count = 1)
		{
			_goalCount += count;
			// EndMinigameTimer sets the maximum back to 0, so a count-up that arrives before the
			// next SetMaxCount counts as a success at once.
			if(_goalCount >= _goalMaxCount)
			{
				GoalSuccess();
			}
		}
		
		public void GoalSuccess()
		{
			Debug.Log("Success");
			// set flag
			_isMinigameFailed = false;
			// Passing true ends the timer without publishing MinigameOverEvent. Clearing both
			// callbacks keeps a later fail sequence from running this run's game-over code.
			EndMinigameTimer(true);
			
			// Remove callback
			CallbackBetweenFadeWhenMinigameFail = null;
			_gameoverCallback = null;
		}
		#endregion
		
		public void EndMinigameTimer(bool comeFromSuccess = false)
		{
			Debug.Log("End Timer");
			
			if(_timerUpdateCoroutine != null)
				StopCoroutine(_timerUpdateCoroutine);
			
			// Only time-up endings publish MinigameOverEvent; the success and fail paths pass
			// true.
			if(!comeFromSuccess)
				Publish(new MinigameOverEvent());
			
			_remainTime = 0;
			_timerText.text = null;
			_timerAnim.SetBool("Blink", false);
			
			
			// Resetting goal
			_goalText.text = null;
			_goalText.gameObject.SetActive(false);
			_goalMaxCount = 0;
			_goalCount = 0;
			
			
			_timerPanel.SetActive(false);
			_pnlTimer.SetActive(false);
		}
	}
}
