/*
 * Keeps a registry of promotion popup view models in a manager that the IOC container injects.
 * Create asks the base controller for a view model under a fresh GUID identifier, and CreateEmpty
 * builds the bare instance with this controller's event aggregator. Initialize runs the base
 * setup, casts the view model and adds it to the manager; DisposingViewModel removes it after base
 * disposal. PromotionPopupUIViewModels reads the manager on each access.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Welravia
{	
	public class PromotionPopupUIControllerBase : BasePopupUIController
	{
		private uFrame.MVVM.ViewModels.IViewModelManager<PromotionPopupUIViewModel> _PromotionPopupUIViewModelManager;
		
        public PromotionPopupUIControllerBase()
		{
		}
		
		/// <summary>
		/// The container fills this under the key "PromotionPopupUI"; until then it is null and
		/// every member that reads it throws.
		/// </summary>
		[uFrame.IOC.Inject("PromotionPopupUI")]
		public uFrame.MVVM.ViewModels.IViewModelManager<PromotionPopupUIViewModel> PromotionPopupUIViewModelManager
		{
			get
			{
				return _PromotionPopupUIViewModelManager;
			}
			set
			{
				_PromotionPopupUIViewModelManager = value;
			}
		}
		
		public IEnumerable<PromotionPopupUIViewModel> PromotionPopupUIViewModels
		{
			get
			{
				return PromotionPopupUIViewModelManager.ViewModels;
			}
		}
		public override void Setup()
		{
			base.Setup();
		}
		
		public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.Initialize(viewModel);
			// If the view model is of any other type, this cast throws after base initialization
			// has already run.
			InitializePromotionPopupUI(((PromotionPopupUIViewModel)(viewModel)));
		}
		
		public virtual PromotionPopupUIViewModel CreatePromotionPopupUI()
		{
			return ((PromotionPopupUIViewModel)(Create(Guid.NewGuid().ToString())));
		}
		
		public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
		{
			return new PromotionPopupUIViewModel(EventAggregator);
		}
		
		public virtual void InitializePromotionPopupUI(PromotionPopupUIViewModel viewModel)
		{
			PromotionPopupUIViewModelManager.Add(viewModel);
		}
		
		public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Without this removal, PromotionPopupUIViewModels would keep listing view models that
			// have been disposed.
			PromotionPopupUIViewModelManager.Remove(viewModel);
		}
	}
}
