/*
 * Drives the gold and silver crown counters shown at the top of the screen. Values come from
 * EncryptedStorage. Text is set directly on initialize or on direct changes; otherwise a per-frame
 * coroutine counts up or down toward the new value. Visibility follows show and hide commands,
 * game status changes and level end. The gold button opens the IAP shop; the silver button offers
 * a shop ad once its wait time has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UniRx;
using DG.Tweening;
using uFrame.MVVM;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Welravia
{
	public class CurrencyUIView : CurrencyUIViewBase
	{
		private Button _goldCrownButton;
		private TextMeshProUGUI _goldCrownText;
		private Button _silverCrownButton;
		private TextMeshProUGUI _silverCrownText;

		private Coroutine _countCrownCoroutine = null;
		private Coroutine _countSilverCrownCoroutine = null;

		protected override void Awake()
        {
            base.Awake();

			_goldCrownButton = uiContainer.transform.Find("ButtonGoldCrownUI").GetComponent<Button>();
			_goldCrownText = uiContainer.transform.Find("ButtonGoldCrownUI/TextCurrency").GetComponent<TextMeshProUGUI>();
			_silverCrownButton = uiContainer.transform.Find("SilverCrownUI").GetComponent<Button>();
			_silverCrownText = uiContainer.transform.Find("SilverCrownUI/TextCurrency").GetComponent<TextMeshProUGUI>();			
		}

		protected override void Initialize()
        {
            base.Initialize();
			RefreshCurrnecyUI();
        }

		public override void Bind()
        {
            base.Bind();
			this.BindButtonToHandler(_goldCrownButton, () => this.Publish(new OpenIAPShopCommand()));
			this.BindButtonToHandler(_silverCrownButton, OnSilverCrownButtonClicked);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

			this.OnEvent<ShowCurrencyUICommand>()
				.Subscribe(_ => 
				{
					if(!CurrencyUI.IsActive)
					{
						CurrencyUI.ExecuteShow();
					}
					else
					{
						// Already shown: the view moves to the last sibling so it draws above any
						// popup opened after it.
						this.transform.SetAsLastSibling();
					}
				})
		        .DisposeWith(this);

			this.OnEvent<HideCurrencyUICommand>()
				.Subscribe(_ => {
					CurrencyUI.ExecuteClose();
				})
				.DisposeWith(this);

			this.OnEvent<EncryptedStorage.CurrencyChangedEvent>()
				.Subscribe(OnCurrencyChanged)
				.DisposeWith(this);
        }

		private void RefreshCurrnecyUI()
		{
			_goldCrownText.text = EncryptedStorage.GetCurrency(EncryptedStorage.CurrencyType.GOLD).ToString();
			_silverCrownText.text = EncryptedStorage.GetCurrency(EncryptedStorage.CurrencyType.SILVER).ToString();
		}

		/// <summary>
		/// The step starts at 2 and grows by one each frame, so large gaps close quickly. Going
		/// from 10 to 20, it shows 12, 15 and 19, then snaps to 20. Going from 20 to 10, it shows
		/// 18, 15 and 11, then 10.
		/// </summary>
		private IEnumerator CountCrownCoroutine(int oldCrown, int curCrown, TextMeshProUGUI tmpro)
        {
			int rateIncrementGold = 2;

			if(oldCrown < curCrown)
			{
				while (curCrown >= oldCrown + rateIncrementGold)
				{
					oldCrown += rateIncrementGold++;
					tmpro.text = oldCrown.ToString();
					yield return null;
				}
			}
			else
			{
				while (curCrown < oldCrown - rateIncrementGold)
				{
					oldCrown -= rateIncrementGold++;
					tmpro.text = oldCrown.ToString();
					yield return null;
				}
			}
			
            // The loops stop short of the target, so the final value is always written exactly
            // here.
            oldCrown = curCrown;
            tmpro.text = oldCrown.ToString();
        }

		private void OnCurrencyChanged(EncryptedStorage.CurrencyChangedEvent command)
		{
            // Any count still running is stopped first, so two coroutines never update the same
            // label.
            if(_countCrownCoroutine != null)
            {
				StopCoroutine(_countCrownCoroutine);
            }

            if(_countSilverCrownCoroutine != null)
            {
				StopCoroutine(_countSilverCrownCoroutine);
            }

			if(command.isDirectly)
			{
				_goldCrownText.text = EncryptedStorage.GetCurrency(EncryptedStorage.CurrencyType.GOLD).ToString();
				_silverCrownText.text = EncryptedStorage.GetCurrency(EncryptedStorage.CurrencyType.SILVER).ToString();
			}
			else
			{
				// The count starts from the number currently displayed, so an interrupted count
				// continues from what the player last saw. This relies on the label holding a
				// plain integer, as RefreshCurrnecyUI and this method write it.
				int curCrown = int.Parse(_goldCrownText.text);
				int earningCrown = EncryptedStorage.GetCurrency(EncryptedStorage.CurrencyType.GOLD);
				_countCrownCoroutine = StartCoroutine(CountCrownCoroutine(curCrown, earningCrown, _goldCrownText));

				curCrown = int.Parse(_silverCrownText.text);
				earningCrown = EncryptedStorage.GetCurrency(EncryptedStorage.CurrencyType.SILVER);
				_countSilverCrownCoroutine = StartCoroutine(CountCrownCoroutine(curCrown, earningCrown, _silverCrownText));

				this.Publish(new PlayUIEffectSoundCommand { SoundName = "Coins_01" });
			}


		}

	    private void OnSilverCrownButtonClicked()
	    {
		    // The ad offer goes ahead only once the shop ad waiting time has reached zero;
		    // otherwise the click does nothing.
		    if( AdsService.GetShopAdsWaitingTimeSpan().TotalSeconds <= double.Epsilon )
		    {
			    StartCoroutine(AutoSingletonManager<MMHelper>.Instance.ValidateInternetConnect(() =>
			    {
				    // Runs only through the callback passed to ValidateInternetConnect.
				    this.Publish(new ShowAdsPopupCommand {AdsType = AdsType.Shop});
			    }, null));
		    }
	    }

		protected override void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusEventChanged(data);
			CurrencyUI.ExecuteClose();
        }

        protected override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);
			CurrencyUI.ExecuteShow();
        }

        protected override void OnGameStatusPopupChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusPopupChanged(data);

			// Hidden for popups, except when returning from ads, so the bar stays on screen after
			// an ad closes.
			if(data.PrevStatus != GameStatus.Ads)
			{
				CurrencyUI.ExecuteClose();
			}
        }

        protected override void OnGameStatusGameToMainMenuChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusGameToMainMenuChanged(data);
			CurrencyUI.ExecuteClose();
        }

        protected override void OnLevelEndReadyEvent(LevelEndReadyEvent data)
        {
            base.OnLevelEndReadyEvent(data);

			// Only the Start state of level end hides the bar; other states leave it as it is.
			if(data.State == LevelEndReadyEventState.Start)
			{
				CurrencyUI.ExecuteClose();
			}
        }
	}
}
