/*
 * Runs the touch minigame screen. A Touch-category StartMinigameCommand loads level and sound data
 * from the serialized infos, shows the view and publishes PrepareMinigameCommand. That command's
 * start callback sets the timer and starts the Behavior Designer trees. Success and timeout events
 * count only while _isTouchGameActive is true. Success breaks the target sprite and closes the
 * view, timeout stops the trees, and the failure callback closes and reinitializes the round.
 * Minigame numbers start at 1 and index infos as number minus one.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using uFrame.MVVM.Services;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using uFrame.MVVM;
using uFrame.IOC;
using UniRx;

namespace Welravia
{
	public class TouchMinigameUIView : TouchMinigameUIViewBase
	{
		/// <summary>
		/// Each entry's SpriteKey holds two comma-separated sprite keys: index 0 is used before
		/// breaking and index 1 after.
		/// </summary>
		[SerializeField] private List<TouchGameLevelDesign> infos;

		public string SelectedLevel
		{
			get => selectedLevel;
			set { selectedLevel = value; }
		}

		public string BreakingSound
		{
			get => _breakingSound;
			set => _breakingSound = value;
		}

		private string selectedLevel;
		private string _breakingSound;

		private bool _isTouchGameActive;

		private BehaviorTree _startTree;
		private BehaviorTree _logicTree;
		private BehaviorTree[] _actionTrees;
		/// <summary>
		/// Message key for minigame 1 is "MinigameMessage_34"; for minigame 3 it is
		/// "MinigameMessage_36".
		/// </summary>
		private const int BASE_MINIGAME_MESSAGE_NUMBER = 34;
		private int _minigameNumber;
		private Image _targetImage;

		private GameObject _touchGameDirection;
		private GameObject _touchGameTouchGuide;
		private Button _targetButton;

		private int _goal;
		private float _timer;
		private int _trialCount;
		private Image _whiteCircleImage;

		protected override void Awake()
		{
			base.Awake();

			// TouchMinigameOver stops the first two of these trees, so the TouchGame child needs
			// at least two.
			_actionTrees = uiContainer.transform.Find("TouchGame").GetComponents<BehaviorTree>();

			BehaviorTree[] trees = uiContainer.GetComponents<BehaviorTree>();
			foreach (BehaviorTree tree in trees)
			{
				// Group 0 becomes the start tree and group 1 the logic tree. If one group has
				// several trees, the last one found wins.
				if (tree.Group == 0)
				{
					_startTree = tree;
				}
				else if (tree.Group == 1)
				{
					_logicTree = tree;
				}
			}

			_targetButton = uiContainer.transform.Find("TouchGame/TouchGameButton/Button").GetComponent<Button>();
			_targetImage = _targetButton.transform.Find("ImageTarget").GetComponent<Image>();

			_touchGameDirection = uiContainer.transform.Find("TouchGame/TouchGameDirection").gameObject;
			_touchGameTouchGuide = uiContainer.transform.Find("TouchGame/TouchGameTouchGuide").gameObject;

			_whiteCircleImage = uiContainer.transform.Find("TouchGame/TouchGameButton").GetComponent<Image>();
		}

		protected override void OnActive()
		{
			base.OnActive();
			Publish(new GameStatusChangeCommand
			{
				NextStatus = GameStatus.Minigame
			});
			XBoxController.instance.isUIAxisMove = true;
		}

		protected override void OnInactive()
		{
			base.OnInactive();
			XBoxController.instance.isUIAxisMove = false;
		}

		protected override void SubscribeEvent()
		{
			base.SubscribeEvent();

			this.OnEvent<StartMinigameCommand>()
				.Where(cmd => cmd.MinigameCategory == MinigameCategory.Touch)
				.Subscribe(PrepareTouchMinigame)
				.DisposeWith(this);

			this.OnEvent<MinigameSuccessEvent>()
				.Where(_ => _isTouchGameActive)
				.Subscribe(_ =>
				{
					StartCoroutine(TouchMinigameSuccess());
				}).DisposeWith(this);

			this.OnEvent<MinigameTimeupEvent>()
				.Where(_ => _isTouchGameActive)
				.Subscribe(_ =>
				{
					TouchMinigameOver();
				})
				.DisposeWith(this);
		}

		private void SetButtonSprite(bool isBroken)
		{
			if (isBroken)
			{
				// For a SpriteKey of "A,B", sprite A shows before breaking and sprite B after.
				_targetImage.sprite = ResourceManager.GetSpriteByGDEKey(
					infos[_minigameNumber - 1].SpriteKey.Split(',')[1], ResourceManager.CacheLifeTime.None);
			}
			else
			{
				_targetImage.sprite = ResourceManager.GetSpriteByGDEKey(
					infos[_minigameNumber - 1].SpriteKey.Split(',')[0], ResourceManager.CacheLifeTime.None);
			}

			_targetImage.SetNativeSize();
		}

		private void PrepareTouchMinigame(StartMinigameCommand cmd)
		{
			Debug.Log("Prepare Touch Minigame");
			//GlobalVariable init
			_isTouchGameActive = true;

			_minigameNumber = cmd.MinigameNumber;
			_timer = cmd.Timer;
			_trialCount = 0;

			GlobalVariables.Instance.SetVariable("TouchGameDirectionGuide",
				(SharedGameObject)_touchGameDirection);
			GlobalVariables.Instance.SetVariable("TouchGameTouchGuide",
				(SharedGameObject)_touchGameTouchGuide);
			// A MinigameNumber of 0 or one above the infos count throws
			// ArgumentOutOfRangeException here.
			SelectedLevel = infos[cmd.MinigameNumber - 1].LevelDesign;
			BreakingSound = infos[cmd.MinigameNumber - 1].BreakingSound;

			// Registers ResetTouchMinigame, which MinigameUIView calls between fades after a
			// failure.
			MinigameUIView.CallbackBetweenFadeWhenMinigameFail = ResetTouchMinigame;

			_whiteCircleImage.enabled = true;
			_targetButton.interactable = true;

			InitializeTouchMinigame();
		}

		private void InitializeTouchMinigame()
		{
			Debug.Log("Init Touch Minigame");
			_touchGameDirection.SetActive(false);
			_touchGameTouchGuide.SetActive(false);
			SetButtonSprite(false);
			// The button stays disabled until StartTouchMiniGame runs through the prepare
			// command's callback.
			_targetButton.interactable = false;

			ExecuteShow();
			Publish(new PrepareMinigameCommand()
			{
				MinigameStartCallback = StartTouchMiniGame,
				MessageAfterGameOver = $"MinigameMessage_{BASE_MINIGAME_MESSAGE_NUMBER + _minigameNumber - 1}"
			});
		}

		private IEnumerator TouchGameOverHandler()
		{
			Debug.Log("Touch Game Over");
			// Counts each failed attempt; PrepareTouchMinigame resets the count to 0.
			++_trialCount;

			//disable tree, 자식 오브젝트까지 추적해서 SetActive(false)를 하지만, 부모 노드 tree만 끌 수 있다.
			_startTree.enabled = false;
			_startTree.DisableBehavior();
			_logicTree.DisableBehavior();
			TouchMinigameUI.ExecuteClose();
			// Yields one frame between closing the UI and showing it again in
			// InitializeTouchMinigame.
			yield return null;
			InitializeTouchMinigame();
		}

		private void ResetTouchMinigame()
		{
			StartCoroutine(TouchGameOverHandler());
		}

		private void TouchMinigameOver()
		{
			Debug.Log("TouchMinigameOver");
			// Stops the logic tree and the first two action trees. _isTouchGameActive stays true,
			// so a later success event is still handled.
			_logicTree.DisableBehavior();
			_actionTrees[0].DisableBehavior();
			_actionTrees[1].DisableBehavior();
		}

		private IEnumerator TouchMinigameSuccess()
		{
			Debug.Log("Touch Minigame Success");
			// Timing runs as follows: 1 s, then hide the white circle and lock the button; 0.5 s,
			// then play the sound and swap to the broken sprite; 1.5 s, then close. That is 3 s in
			// total.
			yield return new WaitForSeconds(1f);
			_whiteCircleImage.enabled = false;
			_targetButton.interactable = false;
			yield return new WaitForSeconds(0.5f);
			Publish<PlayUIEffectSoundCommand>(new PlayUIEffectSoundCommand
			{
				SoundName = BreakingSound
			});
			SetButtonSprite(true);
			// From this point on, success and timeout events are ignored.
			_isTouchGameActive = false;

			//disable tree, 자식 오브젝트까지 추적해서 SetActive(false)를 하지만, 부모 노드 tree만 끌 수 있다.
			_startTree.enabled = false;
			_startTree.DisableBehavior();
			_logicTree.DisableBehavior();

			yield return new WaitForSeconds(1.5f);
			// Restores the status that OnActive replaced with GameStatus.Minigame before closing.
			Publish(new GameStatusChangeToPrevStatusCommand());
			ExecuteClose();
			this.Publish(new FinishMinigameCommand());
		}

		//fade out이 끝난 후(내부적으로 실행- no need any subscription)
		private void StartTouchMiniGame()
		{
			Debug.Log("Start TouchMinigame");
			Publish(new SetMinigameTimerCommand
			{
				Category = MinigameCategory.Touch,
				Time = _timer
			});

			_targetButton.interactable = true;

			//problem 2. GetVariable을 통해 Action variable의 value를 초기화 하지만, 타일의 color는 Defualt 값(Colored Image)을 따른다..
			//problem 2. Issue 해결 - Start에서 variable value를 넘겨주더라도, variable initalize 이후에 node들이 실행되도록 코루틴을 통해 구현
			StartCoroutine(SyncBehaviorVariable());
		}

		private IEnumerator SyncBehaviorVariable()
		{
			_logicTree.GetVariable("Level").SetValue(SelectedLevel);
			yield return null;

			// Re-enables the start tree that the failure handler and success coroutine disabled.
			_startTree.enabled = true;
			_startTree.EnableBehavior();
			_startTree.Start();
		}

		//Animator Function for minigame's instruction
		public void PlayFx()
		{
			// Uses the same BreakingSound entry as the success sound, but waits for it to
			// complete.
			Publish(new PlayUIEffectSoundCommand
			{
				SoundName = infos[_minigameNumber - 1].BreakingSound,
				WaitForComplete = true
			});
		}
	}
}
