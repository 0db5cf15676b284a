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
	public class HudDebugUIController : HudDebugUIControllerBase
	{
		
		/// <summary>
		/// Initialize the view model
		/// </summary>
		/// <param name="viewModel">The view model to initialize</param>
		public override void InitializeHudDebugUI(HudDebugUIViewModel viewModel)
		{
			// Keep the base call: it registers the view model with HudDebugUIViewModelManager, and
			// skipping it leaves the view model untracked.
			base.InitializeHudDebugUI(viewModel);
		}
	}
}
