/*
 * Tracks search-item minigame view models through a manager injected by name, layered over the
 * popup controller base. Initialize passes each view model to the base, casts it and registers it.
 * Disposal removes it only after the base has finished. Creation asks the base for an instance
 * under a new GUID string, and CreateEmpty supplies the concrete type with this controller's event
 * aggregator.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Welravia
{	
	public class SearchItemMinigameUIControllerBase : BasePopupUIController
	{
		private uFrame.MVVM.ViewModels.IViewModelManager<SearchItemMinigameUIViewModel> _SearchItemMinigameUIViewModelManager;
		
        public SearchItemMinigameUIControllerBase()
		{
		}
		
		/// <summary>
		/// Filled by the container under "SearchItemMinigameUI"; reading the manager before
		/// injection throws.
		/// </summary>
		[uFrame.IOC.Inject("SearchItemMinigameUI")]
		public uFrame.MVVM.ViewModels.IViewModelManager<SearchItemMinigameUIViewModel> SearchItemMinigameUIViewModelManager
		{
			get
			{
				return _SearchItemMinigameUIViewModelManager;
			}
			set
			{
				_SearchItemMinigameUIViewModelManager = value;
			}
		}
		
		public IEnumerable<SearchItemMinigameUIViewModel> SearchItemMinigameUIViewModels
		{
			get
			{
				// The manager is read on every access, so this property throws if injection has
				// not happened.
				return SearchItemMinigameUIViewModelManager.ViewModels;
			}
		}
		public override void Setup()
		{
			base.Setup();
		}
		
		public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.Initialize(viewModel);
			InitializeSearchItemMinigameUI(((SearchItemMinigameUIViewModel)(viewModel)));
		}
		
		public virtual SearchItemMinigameUIViewModel CreateSearchItemMinigameUI()
		{
			// A fresh GUID string is the identifier, and the cast throws if Create returns another
			// view model type.
			return ((SearchItemMinigameUIViewModel)(Create(Guid.NewGuid().ToString())));
		}
		
		public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
		{
			return new SearchItemMinigameUIViewModel(EventAggregator);
		}
		
		public virtual void InitializeSearchItemMinigameUI(SearchItemMinigameUIViewModel viewModel)
		{
			// Registration happens only here, after the cast in Initialize has succeeded.
			SearchItemMinigameUIViewModelManager.Add(viewModel);
		}
		
		public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			SearchItemMinigameUIViewModelManager.Remove(viewModel);
		}
	}
}
