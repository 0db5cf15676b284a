/*
 * Keeps touch minigame view models in an injected manager while they are live, over the popup
 * controller base. Initialize calls the base, casts the view model and registers it.
 * DisposingViewModel removes it after the base disposal. Each view model made by
 * CreateTouchMinigameUI gets a fresh GUID identifier, and CreateEmpty builds it with the shared
 * event aggregator.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Welravia
{	
	public class TouchMinigameUIControllerBase : BasePopupUIController
	{
		private uFrame.MVVM.ViewModels.IViewModelManager<TouchMinigameUIViewModel> _TouchMinigameUIViewModelManager;
		
        public TouchMinigameUIControllerBase()
		{
		}
		
		/// <summary>
		/// The container assigns this under "TouchMinigameUI"; every member that reads the manager
		/// throws before that.
		/// </summary>
		[uFrame.IOC.Inject("TouchMinigameUI")]
		public uFrame.MVVM.ViewModels.IViewModelManager<TouchMinigameUIViewModel> TouchMinigameUIViewModelManager
		{
			get
			{
				return _TouchMinigameUIViewModelManager;
			}
			set
			{
				_TouchMinigameUIViewModelManager = value;
			}
		}
		
		public IEnumerable<TouchMinigameUIViewModel> TouchMinigameUIViewModels
		{
			get
			{
				return TouchMinigameUIViewModelManager.ViewModels;
			}
		}
		public override void Setup()
		{
			base.Setup();
		}
		
		public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.Initialize(viewModel);
			// Any other view model type makes this cast throw, so it never reaches the manager.
			InitializeTouchMinigameUI(((TouchMinigameUIViewModel)(viewModel)));
		}
		
		public virtual TouchMinigameUIViewModel CreateTouchMinigameUI()
		{
			return ((TouchMinigameUIViewModel)(Create(Guid.NewGuid().ToString())));
		}
		
		public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
		{
			return new TouchMinigameUIViewModel(EventAggregator);
		}
		
		public virtual void InitializeTouchMinigameUI(TouchMinigameUIViewModel viewModel)
		{
			// This is the only place where a touch minigame view model is added to the manager.
			TouchMinigameUIViewModelManager.Add(viewModel);
		}
		
		public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Without this removal, disposed view models would remain in
			// TouchMinigameUIViewModels.
			TouchMinigameUIViewModelManager.Remove(viewModel);
		}
	}
}
