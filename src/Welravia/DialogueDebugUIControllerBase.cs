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
	
	public class DialogueDebugUIControllerBase : BaseDebugUIController
	{
		
		private IViewModelManager<DialogueDebugUIViewModel> _DialogueDebugUIViewModelManager;
				
		[Inject("DialogueDebugUI")]			
		public IViewModelManager<DialogueDebugUIViewModel> DialogueDebugUIViewModelManager
		{
			get { return _DialogueDebugUIViewModelManager; }
			set { _DialogueDebugUIViewModelManager = value; }
		}
		
		public IEnumerable<DialogueDebugUIViewModel> DialogueDebugUIViewModels
		{
			// The manager is injected under "DialogueDebugUI" and stays null until injection has
			// run.
			get { return DialogueDebugUIViewModelManager.ViewModels; } 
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
			// Any view model routed here must be a DialogueDebugUIViewModel, or this cast throws
			// InvalidCastException.
			InitializeDialogueDebugUI((DialogueDebugUIViewModel)viewModel);
		}

		public virtual DialogueDebugUIViewModel CreateDialogueDebugUI()
		{
			// A fresh GUID is used as the identifier, so every call yields a separate view model.
			return (DialogueDebugUIViewModel)Create(System.Guid.NewGuid().ToString());
		}

		public override ViewModel CreateEmpty()		
		{
			return new DialogueDebugUIViewModel(EventAggregator);
		}

		public virtual void InitializeDialogueDebugUI(DialogueDebugUIViewModel viewModel)
		{
			// Every initialized view model is registered here. DisposingViewModel removes it
			// again.
			DialogueDebugUIViewModelManager.Add(viewModel);
		}
			
		/// <summary>
		/// This is invoked when the view model is being disposed, it is important to unsubscribe from all
		/// event listeners, timers, tweeners and anything referencing this object.
		/// </summary>
		/// <param name="viewModel">The view model to dispose</param>
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Removing it after the base disposal keeps DialogueDebugUIViewModels limited to live
			// view models.
			DialogueDebugUIViewModelManager.Remove(viewModel);
		}
	}
}
