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
	/// Only adds the override below, which calls the base and nothing more.
	/// </summary>
	public class DashBoardDebugUIController : DashBoardDebugUIControllerBase
	{
		
		/// <summary>
		/// Initialize the view model
		/// </summary>
		/// <param name="viewModel">The view model to initialize</param>
		public override void InitializeDashBoardDebugUI(DashBoardDebugUIViewModel viewModel)
		{
			// The base adds the view model to the manager; any setup added here should keep this
			// call.
			base.InitializeDashBoardDebugUI(viewModel);
		}
	}
}
