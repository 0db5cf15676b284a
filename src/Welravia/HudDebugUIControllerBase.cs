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
	
	public class HudDebugUIControllerBase : BaseDebugUIController
	{
		
		private IViewModelManager<HudDebugUIViewModel> _HudDebugUIViewModelManager;
				
		/// <summary>
		/// The container fills this under the "HudDebugUI" name. HudDebugUIViewModels,
		/// InitializeHudDebugUI and DisposingViewModel all dereference it, so injection must happen
		/// before any of them run.
		/// </summary>
		[Inject("HudDebugUI")]			
		public IViewModelManager<HudDebugUIViewModel> HudDebugUIViewModelManager
		{
			get { return _HudDebugUIViewModelManager; }
			set { _HudDebugUIViewModelManager = value; }
		}
		
		public IEnumerable<HudDebugUIViewModel> HudDebugUIViewModels
		{
			get { return HudDebugUIViewModelManager.ViewModels; } 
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
			// The cast throws InvalidCastException if this controller is given any view model
			// other than HudDebugUIViewModel.
			InitializeHudDebugUI((HudDebugUIViewModel)viewModel);
		}

		public virtual HudDebugUIViewModel CreateHudDebugUI()
		{
			// A new GUID string as the identifier gives every view model created here its own
			// identity.
			return (HudDebugUIViewModel)Create(System.Guid.NewGuid().ToString());
		}

		public override ViewModel CreateEmpty()		
		{
			return new HudDebugUIViewModel(EventAggregator);
		}

		public virtual void InitializeHudDebugUI(HudDebugUIViewModel viewModel)
		{
			HudDebugUIViewModelManager.Add(viewModel);
		}
			
		/// <summary>
		/// This is invoked when the view model is being disposed, it is important to unsubscribe from all
		/// event listeners, timers, tweeners and anything referencing this object.
		/// </summary>
		/// <param name="viewModel">The view model to dispose</param>
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Removing it here keeps a disposed view model out of HudDebugUIViewModels.
			HudDebugUIViewModelManager.Remove(viewModel);
		}
	}
}
