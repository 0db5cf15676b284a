/*
 * Keeps the read-letter minigame view models that are currently live in an injected manager, on
 * top of the popup controller base. Initialize runs the base setup first, then casts the view
 * model and registers it. DisposingViewModel unregisters it after base disposal.
 * CreateReadLetterMinigameUI gives each new view model a GUID identifier, and CreateEmpty builds
 * it with the shared event aggregator.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Welravia
{	
	public class ReadLetterMinigameUIControllerBase : BasePopupUIController
	{
		private uFrame.MVVM.ViewModels.IViewModelManager<ReadLetterMinigameUIViewModel> _ReadLetterMinigameUIViewModelManager;
		
        public ReadLetterMinigameUIControllerBase()
		{
		}
		
		/// <summary>
		/// The container sets this under the key "ReadLetterMinigameUI"; it is null before then.
		/// </summary>
		[uFrame.IOC.Inject("ReadLetterMinigameUI")]
		public uFrame.MVVM.ViewModels.IViewModelManager<ReadLetterMinigameUIViewModel> ReadLetterMinigameUIViewModelManager
		{
			get
			{
				return _ReadLetterMinigameUIViewModelManager;
			}
			set
			{
				_ReadLetterMinigameUIViewModelManager = value;
			}
		}
		
		public IEnumerable<ReadLetterMinigameUIViewModel> ReadLetterMinigameUIViewModels
		{
			get
			{
				return ReadLetterMinigameUIViewModelManager.ViewModels;
			}
		}
		public override void Setup()
		{
			base.Setup();
		}
		
		public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.Initialize(viewModel);
			// The cast throws for any other view model type, so only ReadLetterMinigameUIViewModel
			// instances reach the manager.
			InitializeReadLetterMinigameUI(((ReadLetterMinigameUIViewModel)(viewModel)));
		}
		
		public virtual ReadLetterMinigameUIViewModel CreateReadLetterMinigameUI()
		{
			return ((ReadLetterMinigameUIViewModel)(Create(Guid.NewGuid().ToString())));
		}
		
		public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
		{
			// The new instance is not registered yet; it joins the manager only when Initialize
			// runs.
			return new ReadLetterMinigameUIViewModel(EventAggregator);
		}
		
		public virtual void InitializeReadLetterMinigameUI(ReadLetterMinigameUIViewModel viewModel)
		{
			ReadLetterMinigameUIViewModelManager.Add(viewModel);
		}
		
		public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Removal keeps the enumeration from listing view models that have already been
			// disposed.
			ReadLetterMinigameUIViewModelManager.Remove(viewModel);
		}
	}
}
