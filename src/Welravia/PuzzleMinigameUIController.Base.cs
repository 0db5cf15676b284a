/*
 * Tracks puzzle minigame view models in an injected manager, so that PuzzleMinigameUIViewModels
 * can enumerate them. A view model enters the manager only through Initialize, which casts it and
 * registers it after base setup. It leaves the manager in DisposingViewModel once the base has
 * handled disposal. CreatePuzzleMinigameUI supplies a GUID string as each new view model's
 * identifier.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Welravia
{	
	public class PuzzleMinigameUIControllerBase : BasePopupUIController
	{
		private uFrame.MVVM.ViewModels.IViewModelManager<PuzzleMinigameUIViewModel> _PuzzleMinigameUIViewModelManager;
		
        public PuzzleMinigameUIControllerBase()
		{
		}
		
		/// <summary>
		/// Injected by the container by name; a null manager makes Initialize, DisposingViewModel
		/// and the enumeration property throw.
		/// </summary>
		[uFrame.IOC.Inject("PuzzleMinigameUI")]
		public uFrame.MVVM.ViewModels.IViewModelManager<PuzzleMinigameUIViewModel> PuzzleMinigameUIViewModelManager
		{
			get
			{
				return _PuzzleMinigameUIViewModelManager;
			}
			set
			{
				_PuzzleMinigameUIViewModelManager = value;
			}
		}
		
		public IEnumerable<PuzzleMinigameUIViewModel> PuzzleMinigameUIViewModels
		{
			get
			{
				return PuzzleMinigameUIViewModelManager.ViewModels;
			}
		}
		public override void Setup()
		{
			base.Setup();
		}
		
		public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.Initialize(viewModel);
			InitializePuzzleMinigameUI(((PuzzleMinigameUIViewModel)(viewModel)));
		}
		
		public virtual PuzzleMinigameUIViewModel CreatePuzzleMinigameUI()
		{
			// Each call gets a new GUID string as identifier, and the cast throws if Create
			// returns anything but a PuzzleMinigameUIViewModel.
			return ((PuzzleMinigameUIViewModel)(Create(Guid.NewGuid().ToString())));
		}
		
		public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
		{
			// The view model shares this controller's EventAggregator and stays out of the manager
			// until Initialize runs.
			return new PuzzleMinigameUIViewModel(EventAggregator);
		}
		
		public virtual void InitializePuzzleMinigameUI(PuzzleMinigameUIViewModel viewModel)
		{
			PuzzleMinigameUIViewModelManager.Add(viewModel);
		}
		
		public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			PuzzleMinigameUIViewModelManager.Remove(viewModel);
		}
	}
}
