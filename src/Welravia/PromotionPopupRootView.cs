#pragma warning disable 0649
using UnityEngine;
using uFrame.MVVM;
using uFrame.IOC;
using UnityEngine.UI;
using TMPro;
using uFrame.Kernel;
using UniRx;


namespace Welravia
{
	public class PromotionPopupRootView : PromotionPopupRootViewBase
	{
		public PromotionPopupUIView[] promotionPopupViews;
		private string _curPromotionGDEKey;

		/// <summary>
		/// Subscribe Game Events
		/// </summary>
		protected override void SubscribeEvent()
		{
			base.SubscribeEvent();
			// The key is stored before ExecuteShow so that OnActive can pick the matching child.
			this.OnEvent<OpenPromotionPopupUICommand>().Subscribe(a =>
			{
				this._curPromotionGDEKey = a.PromotionGDEKey;
				this.ExecuteShow();
			}).DisposeWith(this);

			this.OnEvent<ClosePromotionPopupUICommand>().Subscribe(_ =>
			{
				this.ExecuteClose();
			}).DisposeWith(this);
		}

		/// <summary>
		/// Is called when the View becomes the active View for its Presenter
		/// </summary>
		protected override void OnActive()
		{
			base.OnActive();
			// Every child whose key matches is shown and the rest are hidden. A null or unknown
			// key leaves all of them hidden.
			for (int i = 0; i < this.promotionPopupViews.Length; i++)
			{
				if (string.Equals(this._curPromotionGDEKey, this.promotionPopupViews[i].promotionGDEKey))
				{
					this.promotionPopupViews[i].gameObject.SetActive(true);
				}
				else
				{
					this.promotionPopupViews[i].gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Is called when the View is no longer the active View for its Presenter
		/// </summary>
		protected override void OnInactive()
		{
			base.OnInactive();
			for (int i = 0; i < this.promotionPopupViews.Length; i++)
			{
				// Only the first match is hidden here, because OnActive already hid the others.
				if (string.Equals(this._curPromotionGDEKey, this.promotionPopupViews[i].promotionGDEKey))
				{
					this.promotionPopupViews[i].gameObject.SetActive(false);
					break;
				}
			}
		}
	}
}
