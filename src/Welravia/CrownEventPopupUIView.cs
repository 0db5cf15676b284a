/*
 * Shows a crown-reward popup for a timed event. It opens when an OpenCrownEventPopupUICommand
 * arrives carrying the event data. The reward amount, button state and countdown are filled in
 * each time the view becomes active. When the goal is not yet met, a coroutine refreshes the
 * remaining time once per second until it runs out. Claiming the reward adds gold, saves the data
 * and publishes two CrownEventEvent messages, GetReward and then End.
 */
using System.Collections;
using System;
using System.Text;

using UniRx;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

using uFrame.MVVM;
using TMPro;
using GameDataEditor;

namespace Welravia
{
	public class CrownEventPopupUIView : CrownEventPopupUIViewBase
	{
		private Button _receiveButton;
		private TextMeshProUGUI _crownText;

		private Transform _timeRemaining;
		private TextMeshProUGUI _timeRemainingText;

		private Coroutine _updateTimerCoroutine;
		private Image _disableButtonImage;
		
		/// <summary>
		/// Event data taken from the last open command; Setup, the timer and the receive handler
		/// all read it, so nothing here works before a command has arrived.
		/// </summary>
		private GDEGame_CrownEventData _crownEventGDEData;
		private Button _closeButton;

		protected override void Awake()
        {
            base.Awake();

            _timeRemaining = uiContainer.transform.Find("PanelBackground/TimeRemaining");
            _timeRemainingText = _timeRemaining.Find("TextTimeRemaining").GetComponent<TextMeshProUGUI>();

			_receiveButton = uiContainer.transform.Find("PanelBackground/ReceiveButton").GetComponent<Button>();
			_crownText = _receiveButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
			_disableButtonImage = _receiveButton.transform.Find("ImageDisable").GetComponent<Image>();

			_closeButton = uiContainer.transform.Find("PanelBackground/CloseButton").GetComponent<Button>();
        }

		public override void Bind()
        {
            base.Bind();
			this.BindButtonToHandler(_receiveButton, OnReceiveButtonClicked);
			this.BindButtonToHandler(_closeButton, ExecuteClose);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

			this.OnEvent<OpenCrownEventPopupUICommand>()
				.Subscribe(e => {
					// Setup in OnActive reads this field, so it is assigned before ExecuteShow is
					// called.
					_crownEventGDEData = e.CrownEventGDEData;
					ExecuteShow();
				})
				.DisposeWith(this);
        }

        protected override void OnActive()
        {
            base.OnActive();
			Setup();

			// Asks the shared currency bar to show, or to come to the front, so the gold total
			// stays visible above this popup.
			this.Publish(new ShowCurrencyUICommand());
        }

        protected override void OnInactive()
        {
            base.OnInactive();
			StopTimer();
        }

		private void Setup()
		{
			_crownText.text = string.Format("<sprite name=\"Gold\"> {0}", _crownEventGDEData.rewardCrown);
			SetReceiveButtonInteractable(_crownEventGDEData.didAchieveGoal);

			// The countdown runs only while the goal is unmet; when it is met, the button is
			// enabled and the time label stays as it was.
			if(!_crownEventGDEData.didAchieveGoal)
			{
				StartTimer();
			}
		}

		private void StartTimer()
		{
			// Stops any earlier countdown so that two loops never write the same label.
			if(_updateTimerCoroutine != null)
            {
                StopCoroutine(_updateTimerCoroutine);
            }

			_updateTimerCoroutine = StartCoroutine(UpdateTimer());
		}

		private IEnumerator UpdateTimer()
        {
            // The remaining time is recomputed from the start date and period on each pass rather
            // than counted down locally, so a frame hitch or a paused game cannot make the display
            // drift.
            TimeSpan timespan = MMTools.GetTimeRemainingTimespan(Convert.ToDateTime(_crownEventGDEData.crownEventStartDate), _crownEventGDEData.periodMinute);
            StringBuilder sb = new StringBuilder();

			_timeRemaining.gameObject.SetActive(true);

            while (timespan.TotalSeconds > double.Epsilon)
            {
                sb.Clear();
                // Formats as hours, then zero-padded minutes and seconds; for example, 1 h 5 min 9
                // s shows as 1:05:09.
                sb.AppendFormat("{0}:{1:D2}:{2:D2}", timespan.Hours, timespan.Minutes, timespan.Seconds);
                _timeRemainingText.text = sb.ToString();

                // Real-time wait, so the countdown keeps ticking even when Time.timeScale is
                // changed.
                yield return new WaitForSecondsRealtime(1.0f);

                timespan = MMTools.GetTimeRemainingTimespan(Convert.ToDateTime(_crownEventGDEData.crownEventStartDate), _crownEventGDEData.periodMinute);
            }

			// Once the time runs out, the label is hidden.
			_timeRemaining.gameObject.SetActive(false);
        }

		private void StopTimer()
		{
			if(_updateTimerCoroutine != null)
            {
                StopCoroutine(_updateTimerCoroutine);
            }

			_timeRemaining.gameObject.SetActive(false);
		}

		private void OnReceiveButtonClicked()
		{
			if(EncryptedStorage.IncreaseCurrency(EncryptedStorage.CurrencyType.GOLD, _crownEventGDEData.rewardCrown))
			{
				_crownEventGDEData.didGetReward = true;
				GDEDataManager.Save();
			}

			// The countdown is stopped and the button locked before the events go out, so it
			// cannot be claimed twice.
			StopTimer();
			SetReceiveButtonInteractable(false);

			// GetReward carries the event data and End follows it, in that order.
			this.Publish(new CrownEventEvent(){ CrownEventState = CrownEventState.GetReward, CrownEventGDEData = _crownEventGDEData});
			this.Publish(new CrownEventEvent(){ CrownEventState = CrownEventState.End });
		}

		private void SetReceiveButtonInteractable(bool active)
		{
			_receiveButton.interactable = active;
			// The overlay image is the inverse of interactability: it is visible only while the
			// button is disabled.
			_disableButtonImage.gameObject.SetActive(!active);
		}
	}
}
