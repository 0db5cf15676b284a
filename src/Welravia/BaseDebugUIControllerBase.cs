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
	/// Keeps every debug UI view model in the injected manager from Initialize until disposal.
	/// </summary>
	public class BaseDebugUIControllerBase : BaseUIController
	{
		
		private IViewModelManager<BaseDebugUIViewModel> _BaseDebugUIViewModelManager;
				
		/// <summary>
		/// Injected under the name BaseDebugUI. Members that use the manager need injection done
		/// first.
		/// </summary>
		[Inject("BaseDebugUI")]			
		public IViewModelManager<BaseDebugUIViewModel> BaseDebugUIViewModelManager
		{
			get { return _BaseDebugUIViewModelManager; }
			set { _BaseDebugUIViewModelManager = value; }
		}
		
		public IEnumerable<BaseDebugUIViewModel> BaseDebugUIViewModels
		{
			get { return BaseDebugUIViewModelManager.ViewModels; } 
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
			// The cast throws for a view model that is not a BaseDebugUIViewModel.
			InitializeBaseDebugUI((BaseDebugUIViewModel)viewModel);
		}

		public virtual BaseDebugUIViewModel CreateBaseDebugUI()
		{
			// A new GUID string is the identifier on each call.
			return (BaseDebugUIViewModel)Create(System.Guid.NewGuid().ToString());
		}

		public override ViewModel CreateEmpty()		
		{
			return new BaseDebugUIViewModel(EventAggregator);
		}

		public virtual void InitializeBaseDebugUI(BaseDebugUIViewModel viewModel)
		{
			BaseDebugUIViewModelManager.Add(viewModel);
		}
			
		/// <summary>
		/// This is invoked when the view model is being disposed, it is important to unsubscribe from all
		/// event listeners, timers, tweeners and anything referencing this object.
		/// </summary>
		/// <param name="viewModel">The view model to dispose</param>
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Without this removal, the manager would keep disposed view models.
			BaseDebugUIViewModelManager.Remove(viewModel);
		}
	}
}
