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
	
	/// <summary>
	/// Tracks every live DataDebugUI view model in the injected "DataDebugUI" manager.
	/// </summary>
	public class DataDebugUIControllerBase : BaseDebugUIController
	{
		
		private IViewModelManager<DataDebugUIViewModel> _DataDebugUIViewModelManager;
				
		[Inject("DataDebugUI")]			
		public IViewModelManager<DataDebugUIViewModel> DataDebugUIViewModelManager
		{
			get { return _DataDebugUIViewModelManager; }
			set { _DataDebugUIViewModelManager = value; }
		}
		
		public IEnumerable<DataDebugUIViewModel> DataDebugUIViewModels
		{
			// This throws until injection has set the manager.
			get { return DataDebugUIViewModelManager.ViewModels; } 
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
			// The cast throws if a view model of another type is passed.
			InitializeDataDebugUI((DataDebugUIViewModel)viewModel);
		}

		public virtual DataDebugUIViewModel CreateDataDebugUI()
		{
			// Each view model gets a fresh GUID identifier, so two instances never share an id.
			return (DataDebugUIViewModel)Create(System.Guid.NewGuid().ToString());
		}

		public override ViewModel CreateEmpty()		
		{
			return new DataDebugUIViewModel(EventAggregator);
		}

		public virtual void InitializeDataDebugUI(DataDebugUIViewModel viewModel)
		{
			// This add is paired with the remove in DisposingViewModel, which keeps the manager
			// list equal to the live view models.
			DataDebugUIViewModelManager.Add(viewModel);
		}
			
		/// <summary>
		/// This is invoked when the view model is being disposed, it is important to unsubscribe from all
		/// event listeners, timers, tweeners and anything referencing this object.
		/// </summary>
		/// <param name="viewModel">The view model to dispose</param>
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			DataDebugUIViewModelManager.Remove(viewModel);
		}
	}
}
