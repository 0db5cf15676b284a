using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Welravia;
using UniRx;
using UnityEngine;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.Kernel.Serialization;
using uFrame.MVVM.Services;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;

namespace Welravia
{
	
	public class LevelSelectionDebugUIControllerBase : BaseDebugUIController
	{
		
		private IViewModelManager<LevelSelectionDebugUIViewModel> _LevelSelectionDebugUIViewModelManager;
				
		/// <summary>
		/// The manager is injected by the identifier "LevelSelectionDebugUI". It must be registered
		/// under that exact name, or the property stays null.
		/// </summary>
		[Inject("LevelSelectionDebugUI")]			
		public IViewModelManager<LevelSelectionDebugUIViewModel> LevelSelectionDebugUIViewModelManager
		{
			get { return _LevelSelectionDebugUIViewModelManager; }
			set { _LevelSelectionDebugUIViewModelManager = value; }
		}
		
		public IEnumerable<LevelSelectionDebugUIViewModel> LevelSelectionDebugUIViewModels
		{
			// Reads the injected manager's list. Calling it before injection has run fails.
			get { return LevelSelectionDebugUIViewModelManager.ViewModels; } 
		}
		
		public override void Setup()
		{
			base.Setup();
			
			
		}
		
		/// <summary>
		/// Initialize the view model
		/// </summary>
		/// <param name="viewModel">The view model to initialize</param>
		public override void Initialize(ViewModel viewModel)
		{
			base.Initialize(viewModel);
			// Every view model handed to this controller must be a LevelSelectionDebugUIViewModel;
			// any other type fails this cast.
			InitializeLevelSelectionDebugUI((LevelSelectionDebugUIViewModel)viewModel);
		}

		public virtual LevelSelectionDebugUIViewModel CreateLevelSelectionDebugUI()
		{
			// A fresh GUID gives each created view model its own identifier, so two instances
			// never share one.
			return (LevelSelectionDebugUIViewModel)Create(System.Guid.NewGuid().ToString());
		}

		public override ViewModel CreateEmpty()		
		{
			return new LevelSelectionDebugUIViewModel(EventAggregator);
		}

		public virtual void InitializeLevelSelectionDebugUI(LevelSelectionDebugUIViewModel viewModel)
		{
			// Pairs with the Remove in DisposingViewModel, which keeps the manager's list to live
			// view models only.
			LevelSelectionDebugUIViewModelManager.Add(viewModel);
		}
			
		/// <summary>
		/// This is invoked when the view model is being disposed, it is important to unsubscribe from all
		/// event listeners, timers, tweeners and anything referencing this object.
		/// </summary>
		/// <param name="viewModel">The view model to dispose</param>
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			LevelSelectionDebugUIViewModelManager.Remove(viewModel);
		}
	}
}
