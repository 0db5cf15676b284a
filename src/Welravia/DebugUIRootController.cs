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
	/// Overrides the empty Select hooks so that each one marks its matching debug panel view model
	/// active.
	/// </summary>
	public class DebugUIRootController : DebugUIRootControllerBase
	{
		
		/// <summary>
		/// Select a view model to be the active view model
		/// </summary>
		/// <param name="viewModel">The view model to select</param>
		public override void SelectDialogue(DebugUIRootViewModel viewModel)
		{
			// The base hook is empty in DebugUIRootControllerBase. It is called first so that work
			// added there runs before the panel is activated.
			base.SelectDialogue(viewModel);
			// Matches on the exact runtime type, so subclasses of DialogueDebugUIViewModel are not
			// found. First throws if Collections holds no such entry. Only this entry's IsActive
			// is set here; the other panels are left as they are.
			var current = viewModel.Collections.First(p => p.GetType() == typeof(DialogueDebugUIViewModel));
			if (current is DialogueDebugUIViewModel)
			{
				(current as DialogueDebugUIViewModel).IsActive = true;
			}
		}
		
		/// <summary>
		/// Select a view model to be the active view model
		/// </summary>
		/// <param name="viewModel">The view model to select</param>
		public override void SelectDashBoard(DebugUIRootViewModel viewModel)
		{
			base.SelectDashBoard(viewModel);
			// Same lookup as SelectDialogue: exact type match, and First throws when the dashboard
			// view model is absent.
			var current = viewModel.Collections.First(p => p.GetType() == typeof(DashBoardDebugUIViewModel));
			if (current is DashBoardDebugUIViewModel)
			{
				(current as DashBoardDebugUIViewModel).IsActive = true;
			}
		}
		
		/// <summary>
		/// Select a view model to be the active view model
		/// </summary>
		/// <param name="viewModel">The view model to select</param>
		public override void SelectData(DebugUIRootViewModel viewModel)
		{
			base.SelectData(viewModel);
			// Requires a DataDebugUIViewModel of exactly that type in Collections, or First
			// throws.
			var current = viewModel.Collections.First(p => p.GetType() == typeof(DataDebugUIViewModel));
			if (current is DataDebugUIViewModel)
			{
				(current as DataDebugUIViewModel).IsActive = true;
			}
		}
		
		/// <summary>
		/// Select a view model to be the active view model
		/// </summary>
		/// <param name="viewModel">The view model to select</param>
		public override void SelectLuaConsole(DebugUIRootViewModel viewModel)
		{
			base.SelectLuaConsole(viewModel);
			// Requires a LuaConsoleDebugUIViewModel of exactly that type in Collections, or First
			// throws.
			var current = viewModel.Collections.First(p => p.GetType() == typeof(LuaConsoleDebugUIViewModel));
			if (current is LuaConsoleDebugUIViewModel)
			{
				(current as LuaConsoleDebugUIViewModel).IsActive = true;
			}
		}
		
		/// <summary>
		/// Select a view model to be the active view model
		/// </summary>
		/// <param name="viewModel">The view model to select</param>
		public override void SelectLevelSelection(DebugUIRootViewModel viewModel)
		{
			base.SelectLevelSelection(viewModel);
			var current = viewModel.Collections.First(p => p.GetType() == typeof(LevelSelectionDebugUIViewModel));
			if (current is LevelSelectionDebugUIViewModel)
			{
				(current as LevelSelectionDebugUIViewModel).IsActive = true;
			}
		}
		
		/// <summary>
		/// Select a view model to be the active view model
		/// </summary>
		/// <param name="viewModel">The view model to select</param>
		public override void SelectSequenceConsole(DebugUIRootViewModel viewModel)
		{
			base.SelectSequenceConsole(viewModel);
			var current = viewModel.Collections.First(p => p.GetType() == typeof(SequenceConsoleDebugUIViewModel));
			if (current is SequenceConsoleDebugUIViewModel)
			{
				(current as SequenceConsoleDebugUIViewModel).IsActive = true;
			}
		}
		
		/// <summary>
		/// Select a view model to be the active view model
		/// </summary>
		/// <param name="viewModel">The view model to select</param>
		public override void SelectConvenience(DebugUIRootViewModel viewModel)
		{
			base.SelectConvenience(viewModel);
			var current = viewModel.Collections.First(p => p.GetType() == typeof(ConvenienceDebugUIViewModel));
			if (current is ConvenienceDebugUIViewModel)
			{
				(current as ConvenienceDebugUIViewModel).IsActive = true;
			}
		}
	}
}
