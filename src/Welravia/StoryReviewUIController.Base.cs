/*
 * Manages story review view models on top of a base controller specific to story review, keeping
 * the live ones in an injected manager. Initialize defers to the base, then casts the view model
 * and registers it. Disposal unregisters it after the base has run. New view models are created
 * under fresh GUID identifiers.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Welravia
{	
	public class StoryReviewUIControllerBase : BaseStoryReviewUIController
	{
		private uFrame.MVVM.ViewModels.IViewModelManager<StoryReviewUIViewModel> _StoryReviewUIViewModelManager;
		
        public StoryReviewUIControllerBase()
		{
		}
		
		/// <summary>
		/// Set by the container under "StoryReviewUI"; it is null before injection, and every use
		/// of the manager then throws.
		/// </summary>
		[uFrame.IOC.Inject("StoryReviewUI")]
		public uFrame.MVVM.ViewModels.IViewModelManager<StoryReviewUIViewModel> StoryReviewUIViewModelManager
		{
			get
			{
				return _StoryReviewUIViewModelManager;
			}
			set
			{
				_StoryReviewUIViewModelManager = value;
			}
		}
		
		public IEnumerable<StoryReviewUIViewModel> StoryReviewUIViewModels
		{
			get
			{
				return StoryReviewUIViewModelManager.ViewModels;
			}
		}
		public override void Setup()
		{
			base.Setup();
		}
		
		public override void Initialize(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.Initialize(viewModel);
			// The cast throws if the view model is not a StoryReviewUIViewModel, leaving it
			// unregistered.
			InitializeStoryReviewUI(((StoryReviewUIViewModel)(viewModel)));
		}
		
		public virtual StoryReviewUIViewModel CreateStoryReviewUI()
		{
			// Each call gets a distinct GUID string, and the cast assumes Create returns this
			// controller's view model type.
			return ((StoryReviewUIViewModel)(Create(Guid.NewGuid().ToString())));
		}
		
		public override uFrame.MVVM.ViewModels.ViewModel CreateEmpty()
		{
			return new StoryReviewUIViewModel(EventAggregator);
		}
		
		public virtual void InitializeStoryReviewUI(StoryReviewUIViewModel viewModel)
		{
			StoryReviewUIViewModelManager.Add(viewModel);
		}
		
		public override void DisposingViewModel(uFrame.MVVM.ViewModels.ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Base disposal runs first; this removal then drops the view model from
			// StoryReviewUIViewModels.
			StoryReviewUIViewModelManager.Remove(viewModel);
		}
	}
}
