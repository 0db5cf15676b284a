using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.IOC;
using UnityEngine.UI;
using TMPro;
using uFrame.Kernel;
using UniRx;
using System.Text;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
	/// <summary>
	/// HUD button for the running promotion. It shows the button name, or a count of quests left
	/// once two or fewer remain. A click opens the promotion popup for the current key.
	/// </summary>
	public class PromotionHUDView : PromotionHUDViewBase
	{
		private GameDataEditor.GDEGame_PromotionData _promotionGDEData;
		private Button _hudButton;
		private TextMeshProUGUI _buttonNameText;
		private TextMeshProUGUI _timeRemainingText;
		private Coroutine _updateTimerCoroutine;

		private StringBuilder _updateTimerStringBuilder = new StringBuilder();


		protected override void Awake()
		{
			base.Awake();
			this._hudButton = this.uiContainer.GetComponent<Button>();
			this._buttonNameText = uiContainer.transform.Find("TextName").GetComponent<TextMeshProUGUI>();
			this._timeRemainingText = uiContainer.transform.Find("TextTimeRemaining").GetComponent<TextMeshProUGUI>();
			// Starts hidden, and OnInactive hides it again.
			this._hudButton.gameObject.SetActive(false);
		}

		/// <summary>
		/// Bind UI Events to ViewModel
		/// </summary>
		public override void Bind()
		{
			base.Bind();
			this._hudButton.BindButtonToHandler(this, this.OnPromotionHUDButtonClicked);
		}

		/// <summary>
		/// Subscribe Game Events
		/// </summary>
		protected override void SubscribeEvent()
		{
			base.SubscribeEvent();
			this.OnEvent<ShowPromotionHUDCommand>().Subscribe(a =>
			{
				// The key is kept so SetTimeRemainingText and the click handler can read the
				// promotion data. ClosePromotionHUDCommand sets it back to null.
				this._promotionGDEData = new GameDataEditor.GDEGame_PromotionData(a.PromotionGDEKey);
				this.BaseUI.IsActive = true;
			}).DisposeWith(this);

			this.OnEvent<ClosePromotionHUDCommand>().Subscribe(_ =>
			{
				this._promotionGDEData = null;
				this.ExecuteClose();
			}).DisposeWith(this);

			//퀘스트 진행도 변한거에 따라 남은 이벤트 보여줌
			this.OnEvent<ConversationEvent>().Where(_ => _promotionGDEData != null).Where(a => a.State == ConversationEventState.End).Where(a => a.ConversationInfo.EventDetailInfo.IsCompleted()).Subscribe(_ =>
			{
				this.SetTimeRemainingText();
			}).DisposeWith(this);

			this.OnEvent<LanguageChangedEvent>().Subscribe(_ =>
			{
				this.LocalizeText();
			}).DisposeWith(this);

			// Debug builds only: event conditions changed from debug tools also refresh the count.
			if (UnityEngine.Debug.isDebugBuild)
			{
				//디버그용
				this.OnEvent<EventConditionDataChangedFromDebugEvent>().Where(a => a.EventConditionType == EventConditionType.Event).Subscribe(_ =>
				{
					this.SetTimeRemainingText();
				}).DisposeWith(this);
			}
		}

		/// <summary>
		/// Is called when the View becomes the active View for its Presenter
		/// </summary>
		protected override void OnActive()
		{
			this.Setup();
		}

		/// <summary>
		/// Is called when the View is no longer the active View for its Presenter
		/// </summary>
		protected override void OnInactive()
		{
			base.OnInactive();
			this._hudButton.gameObject.SetActive(false);
		}

		/// <summary>
		/// Is called if the Show command / command available is executed
		/// </summary>
		/// <param name="command">The command.</param>
		public override void ShowExecuted(ShowCommand command)
		{
		}

		/// <summary>
		/// Is called when close is applied to the ActiveViewSource
		/// </summary>
		/// <param name="command"></param>
		public override void CloseExecuted(CloseCommand command)
		{
			this.BaseUI.IsActive = false;
		}

		//////////%: 시작 함수 >
		private void Setup()
		{
			this.SetTimeRemainingText();
		}

		private void LocalizeText()
		{
			this.SetTimeRemainingText();
		}
		//////////%: 시작 함수 <

		//////////장착2: 커스텀 이벤트 >
		private void SetTimeRemainingText()
		{
			// Null before any ShowPromotionHUDCommand and after close, so there is nothing to
			// show.
			if (this._promotionGDEData == null)
			{
				return;
			}
			//현재 퀘스트 진행도
			var output = DialogueLua.GetVariable("LastSavedQuestMainName");
			string lastSavedQuestMainName = output.AsString;
			var result = DialogueLua.GetQuestField(lastSavedQuestMainName, "QuestGameOrder");
			int retvalQuestGameOrder = result.AsInt;

			//프로모션 정보 보고 퀘스트 순서 얻으면 몇 퀘스트 진행 남았는지.
			int numOfRemainingQuests = DSHelper.HowManyQuestReaminUntilTheChapter(retvalQuestGameOrder, this._promotionGDEData.promotionEndChapter);
			UnityEngine.Debug.LogFormat("curQuestGameOrder:{0}, numOfRemainingQuests:{1}", retvalQuestGameOrder, numOfRemainingQuests);
			if (!QuestLog.IsQuestSuccessful(lastSavedQuestMainName))
			{
				//노멀퀘스트는 이벤트 완료됐을때 이미 게임순서가 오른 상태라서 진행도 보정해줘야 함.
				numOfRemainingQuests += 1;
			}

			// At two or fewer quests the name is swapped for the count. For example, if the helper
			// returns 1 and the last saved quest is not yet successful, the text shows 2.
			if (numOfRemainingQuests <= 2)
			{
				this._buttonNameText.gameObject.SetActive(false);
				this._timeRemainingText.gameObject.SetActive(true);

				// The localized text is a format string that takes the count in slot {0}.
				this._timeRemainingText.text = string.Format(ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_QuestLeft), numOfRemainingQuests);
			}
			else
			{
				this._buttonNameText.gameObject.SetActive(true);
				this._timeRemainingText.gameObject.SetActive(false);
			}
		}
		//////////장착2: 커스텀 이벤트 <

		////////// 장착4: 버튼 클릭 이벤트 >
		private void OnPromotionHUDButtonClicked()
		{
			// 분류 : UIEvent   
			// 이벤트 조건 : [PromotionHUD] 버튼이 클릭됨
			// 이벤트 실행 조건 : None
			// 이벤트 완료 조건 : PromotionPopoupUI Opened
			// 이벤트 결과 : 
			// - PromotionPopoupUI Open

			this.Publish(
				new OpenPromotionPopupUICommand()
				{
					PromotionGDEKey = this._promotionGDEData.Key,
				}
			);
		}
		////////// 장착4: 버튼 클릭 이벤트 <
	}
}
