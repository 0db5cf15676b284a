/*
 * Routes the debug root view model's seven select commands to overridable per-panel methods, and
 * tracks root view models in an injected manager. Initialize casts the generic view model and
 * calls InitializeDebugUIRoot, which binds each command's Action to a handler and then registers
 * the view model. DisposingViewModel unregisters it. Each handler casts the command's Sender back
 * to the root view model and passes it to the matching Select method, which is empty here, so
 * subclasses supply the behavior.
 */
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
	
	public class DebugUIRootControllerBase : Controller
	{
		
		/// <summary>
		/// Set only through the injected property below and null until injection runs, so the view
		/// model list, Initialize and DisposingViewModel all depend on injection happening first.
		/// </summary>
		private IViewModelManager<DebugUIRootViewModel> _DebugUIRootViewModelManager;
				
		/// <summary>
		/// Resolved from the container by the name "DebugUIRoot", not by type alone.
		/// </summary>
		[Inject("DebugUIRoot")]			
		public IViewModelManager<DebugUIRootViewModel> DebugUIRootViewModelManager
		{
			get { return _DebugUIRootViewModelManager; }
			set { _DebugUIRootViewModelManager = value; }
		}
		
		public IEnumerable<DebugUIRootViewModel> DebugUIRootViewModels
		{
			// Returns the manager's own collection rather than a snapshot.
			get { return DebugUIRootViewModelManager.ViewModels; } 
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
			// A direct cast, so a view model of any other type throws InvalidCastException here.
			InitializeDebugUIRoot((DebugUIRootViewModel)viewModel);
		}

		public virtual DebugUIRootViewModel CreateDebugUIRoot()
		{
			// A fresh GUID string per call gives each created view model a distinct identifier.
			return (DebugUIRootViewModel)Create(System.Guid.NewGuid().ToString());
		}

		public override ViewModel CreateEmpty()		
		{
			return new DebugUIRootViewModel(EventAggregator);
		}

		public virtual void InitializeDebugUIRoot(DebugUIRootViewModel viewModel)
		{
			// Commands are bound before the view model is added to the manager, so any registered
			// view model already has its handlers.
			viewModel.SelectLuaConsole.Action = SelectLuaConsoleHandler;
			viewModel.SelectSequenceConsole.Action = SelectSequenceConsoleHandler;
			viewModel.SelectConvenience.Action = SelectConvenienceHandler;
			viewModel.SelectDashBoard.Action = SelectDashBoardHandler;
			viewModel.SelectData.Action = SelectDataHandler;
			viewModel.SelectDialogue.Action = SelectDialogueHandler;
			viewModel.SelectLevelSelection.Action = SelectLevelSelectionHandler;
			DebugUIRootViewModelManager.Add(viewModel);
		}
			
		/// <summary>
		/// This is invoked when the view model is being disposed, it is important to unsubscribe from all
		/// event listeners, timers, tweeners and anything referencing this object.
		/// </summary>
		/// <param name="viewModel">The view model to dispose</param>
		public override void DisposingViewModel(ViewModel viewModel)
		{
			base.DisposingViewModel(viewModel);
			// Unregistering mirrors the Add in InitializeDebugUIRoot.
			DebugUIRootViewModelManager.Remove(viewModel);
		}

		
		/// <summary>
		/// Empty hook; the override in a subclass decides what selecting a panel does.
		/// </summary>
		public virtual void SelectLuaConsole(DebugUIRootViewModel viewModel)
		{
		}
		
		public virtual void SelectSequenceConsole(DebugUIRootViewModel viewModel)
		{
		}
		
		public virtual void SelectConvenience(DebugUIRootViewModel viewModel)
		{
		}
		
		public virtual void SelectDashBoard(DebugUIRootViewModel viewModel)
		{
		}
		
		public virtual void SelectData(DebugUIRootViewModel viewModel)
		{
		}
		
		public virtual void SelectDialogue(DebugUIRootViewModel viewModel)
		{
		}
		
		public virtual void SelectLevelSelection(DebugUIRootViewModel viewModel)
		{
		}
		
		public virtual void SelectLuaConsoleHandler(SelectLuaConsoleCommand command)
		{
			// The `as` cast yields null when Sender is not a DebugUIRootViewModel, and that null
			// is passed on to the Select method.
			SelectLuaConsole(command.Sender as DebugUIRootViewModel);
		}
			
		public virtual void SelectSequenceConsoleHandler(SelectSequenceConsoleCommand command)
		{
			SelectSequenceConsole(command.Sender as DebugUIRootViewModel);
		}
			
		public virtual void SelectConvenienceHandler(SelectConvenienceCommand command)
		{
			SelectConvenience(command.Sender as DebugUIRootViewModel);
		}
			
		public virtual void SelectDashBoardHandler(SelectDashBoardCommand command)
		{
			SelectDashBoard(command.Sender as DebugUIRootViewModel);
		}
			
		public virtual void SelectDataHandler(SelectDataCommand command)
		{
			SelectData(command.Sender as DebugUIRootViewModel);
		}
			
		public virtual void SelectDialogueHandler(SelectDialogueCommand command)
		{
			SelectDialogue(command.Sender as DebugUIRootViewModel);
		}
			
		public virtual void SelectLevelSelectionHandler(SelectLevelSelectionCommand command)
		{
			SelectLevelSelection(command.Sender as DebugUIRootViewModel);
		}
	}
}
