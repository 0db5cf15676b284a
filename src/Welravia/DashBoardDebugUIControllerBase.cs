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
	
	public class DashBoardDebugUIControllerBase : BaseDebugUIController
	{
		
		/// <summary>
		/// Tracks every live debug dashboard view model. Instances are added in
		/// InitializeDashBoardDebugUI and removed on disposal.
		/// </summary>
		private IViewModelManager<DashBoardDebugUIViewModel> _DashBoardDebugUIViewModelManager;
				
		/// <summary>
		/// Filled by the injection container under the name "DashBoardDebugUI".
		/// </summary>
		[Inject("DashBoardDebugUI")]			
		public IViewModelManager<DashBoardDebugUIViewModel> DashBoardDebugUIViewModelManager
		{
			get { return _DashBoardDebugUIViewModelManager; }
			set { _DashBoardDebugUIViewModelManager = value; }
		}
		
		public IEnumerable<DashBoardDebugUIViewModel> DashBoardDebugUIViewModels
		{
			get { return DashBoardDebugUIViewModelManager.ViewModels; } 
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
			// A direct cast, unlike the `as` used by the other controllers: a view model of
			// another type throws InvalidCastException.
			InitializeDashBoardDebugUI((DashBoardDebugUIViewModel)viewModel);
		}

		public virtual DashBoardDebugUIViewModel CreateDashBoardDebugUI()
		{
			// A fresh Guid string is used as the identifier, so each call makes a distinct
			// instance.
			return (DashBoardDebugUIViewModel)Create(System.Guid.NewGuid().ToString());
		}

		public override ViewModel CreateEmpty()		
		{
			return new DashBoardDebugUIViewModel(EventAggregator);
		}

		public virtual void InitializeDashBoardDebugUI(DashBoardDebugUIViewModel viewModel)
		{
			DashBoardDebugUIViewModelManager.Add(viewModel);
		}
			
		/// <summary>
		/// This is invoked when the view model is being disposed, it is important to unsubscribe from all
		/// event listeners, timers, tweeners and anything referencing this object.
		/// </summary>
		/// <param name="viewModel">The view model to dispose</param>
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Removal keeps DashBoardDebugUIViewModels limited to view models that have not been
			// disposed.
			DashBoardDebugUIViewModelManager.Remove(viewModel);
		}
	}
}
