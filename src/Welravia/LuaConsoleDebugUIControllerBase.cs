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
	
	public class LuaConsoleDebugUIControllerBase : BaseDebugUIController
	{
		
		private IViewModelManager<LuaConsoleDebugUIViewModel> _LuaConsoleDebugUIViewModelManager;
				
		/// <summary>
		/// Filled by the container under the "LuaConsoleDebugUI" name. Every other member here
		/// dereferences it, so it must be set before any of them run.
		/// </summary>
		[Inject("LuaConsoleDebugUI")]			
		public IViewModelManager<LuaConsoleDebugUIViewModel> LuaConsoleDebugUIViewModelManager
		{
			get { return _LuaConsoleDebugUIViewModelManager; }
			set { _LuaConsoleDebugUIViewModelManager = value; }
		}
		
		public IEnumerable<LuaConsoleDebugUIViewModel> LuaConsoleDebugUIViewModels
		{
			// Lists the view models that InitializeLuaConsoleDebugUI added and DisposingViewModel
			// has not yet removed.
			get { return LuaConsoleDebugUIViewModelManager.ViewModels; } 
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
			// The cast assumes only LuaConsoleDebugUIViewModel instances reach this controller.
			// Any other type throws InvalidCastException.
			InitializeLuaConsoleDebugUI((LuaConsoleDebugUIViewModel)viewModel);
		}

		public virtual LuaConsoleDebugUIViewModel CreateLuaConsoleDebugUI()
		{
			// A fresh GUID gives each created view model its own identifier.
			return (LuaConsoleDebugUIViewModel)Create(System.Guid.NewGuid().ToString());
		}

		public override ViewModel CreateEmpty()		
		{
			return new LuaConsoleDebugUIViewModel(EventAggregator);
		}

		public virtual void InitializeLuaConsoleDebugUI(LuaConsoleDebugUIViewModel viewModel)
		{
			LuaConsoleDebugUIViewModelManager.Add(viewModel);
		}
			
		/// <summary>
		/// This is invoked when the view model is being disposed, it is important to unsubscribe from all
		/// event listeners, timers, tweeners and anything referencing this object.
		/// </summary>
		/// <param name="viewModel">The view model to dispose</param>
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Removing here keeps the manager's list from holding disposed view models.
			LuaConsoleDebugUIViewModelManager.Remove(viewModel);
		}
	}
}
