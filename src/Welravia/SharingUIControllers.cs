/*
 * Controller for the sharing UI; its initialization override simply defers to the base
 * implementation and adds no setup of its own.
 */
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class SharingUIController : SharingUIControllerBase
    {
        
        public override void InitializeSharingUI(SharingUIViewModel viewModel)
        {
            base.InitializeSharingUI(viewModel);
        }
    }
}
