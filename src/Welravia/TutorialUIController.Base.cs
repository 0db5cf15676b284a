/*
 * Registers tutorial popup view models in an injected manager when they are initialized and
 * unregisters them on disposal. Initialize runs the base popup setup before casting and adding the
 * view model. Creation uses a new GUID string as each identifier. CreateEmpty supplies the bare
 * instance with this controller's event aggregator.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Welravia
{	
	public class TutorialUIControllerBase : BasePopupUIController
	{
		private uFrame.MVVM.ViewModels.IViewModelManager<TutorialUIViewModel> _TutorialUIViewModelManager;
		
        public TutorialUIControllerBase()
		{
		}
		
		/// <summary>
		/// Injected under the key "TutorialUI"; reading TutorialUIViewModels before injection
		/// throws.
		/// </summary>
		[uFrame.IOC.Inject("TutorialUI")]
		public uFrame.MVVM.ViewModels.IViewModelManager<TutorialUIViewModel> TutorialUIViewModelManager
		{
			get
			{
				return _TutorialUIViewModelManager;
			}
			set
			{
				_TutorialUIViewModelManager = value;
			}
		}
		
		public IEnumerable<TutorialUIViewModel> TutorialUIViewModels
		{
			get
			{
				return TutorialUIViewModelManager.ViewModels;
			}
		}
		public override void Setup()
		{
			base.Setup();
		}
		
		public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.Initialize(viewModel);
			// The cast throws if the view model is not a TutorialUIViewModel, after base
			// initialization has run.
			InitializeTutorialUI(((TutorialUIViewModel)(viewModel)));
		}
		
		public virtual TutorialUIViewModel CreateTutorialUI()
		{
			// A distinct GUID per call keeps the identifiers of created tutorial view models from
			// colliding.
			return ((TutorialUIViewModel)(Create(Guid.NewGuid().ToString())));
		}
		
		public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
		{
			return new TutorialUIViewModel(EventAggregator);
		}
		
		public virtual void InitializeTutorialUI(TutorialUIViewModel viewModel)
		{
			TutorialUIViewModelManager.Add(viewModel);
		}
		
		public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Base disposal finishes before the manager drops the view model.
			TutorialUIViewModelManager.Remove(viewModel);
		}
	}
}
