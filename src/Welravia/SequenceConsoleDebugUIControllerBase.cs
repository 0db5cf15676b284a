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
	
	public class SequenceConsoleDebugUIControllerBase : BaseDebugUIController
	{
		
		private IViewModelManager<SequenceConsoleDebugUIViewModel> _SequenceConsoleDebugUIViewModelManager;
				
		/// <summary>
		/// Resolved by the container under the name "SequenceConsoleDebugUI". It is null until
		/// injection, and every member using it would then throw.
		/// </summary>
		[Inject("SequenceConsoleDebugUI")]			
		public IViewModelManager<SequenceConsoleDebugUIViewModel> SequenceConsoleDebugUIViewModelManager
		{
			get { return _SequenceConsoleDebugUIViewModelManager; }
			set { _SequenceConsoleDebugUIViewModelManager = value; }
		}
		
		/// <summary>
		/// Reflects the Add in InitializeSequenceConsoleDebugUI and the Remove in
		/// DisposingViewModel.
		/// </summary>
		public IEnumerable<SequenceConsoleDebugUIViewModel> SequenceConsoleDebugUIViewModels
		{
			get { return SequenceConsoleDebugUIViewModelManager.ViewModels; } 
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
			// The cast throws if a view model of another type reaches this controller.
			InitializeSequenceConsoleDebugUI((SequenceConsoleDebugUIViewModel)viewModel);
		}

		public virtual SequenceConsoleDebugUIViewModel CreateSequenceConsoleDebugUI()
		{
			// A new GUID string as the identifier keeps each created instance distinct.
			return (SequenceConsoleDebugUIViewModel)Create(System.Guid.NewGuid().ToString());
		}

		public override ViewModel CreateEmpty()		
		{
			return new SequenceConsoleDebugUIViewModel(EventAggregator);
		}

		public virtual void InitializeSequenceConsoleDebugUI(SequenceConsoleDebugUIViewModel viewModel)
		{
			// Every initialized view model is registered here; DisposingViewModel is the only
			// place it is removed.
			SequenceConsoleDebugUIViewModelManager.Add(viewModel);
		}
			
		/// <summary>
		/// This is invoked when the view model is being disposed, it is important to unsubscribe from all
		/// event listeners, timers, tweeners and anything referencing this object.
		/// </summary>
		/// <param name="viewModel">The view model to dispose</param>
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Pairs with the Add above, so disposed view models leave the manager's list.
			SequenceConsoleDebugUIViewModelManager.Remove(viewModel);
		}
	}
}
