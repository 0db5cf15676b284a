/*
 * Controller for the search-item minigame UI; its initialization override only calls the base, so
 * setup is exactly the base controller's and nothing extra runs.
 */
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.MVVM.ViewModels;
using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    public class SearchItemMinigameUIController : SearchItemMinigameUIControllerBase
    {
        
        public override void InitializeSearchItemMinigameUI(SearchItemMinigameUIViewModel viewModel)
        {
            base.InitializeSearchItemMinigameUI(viewModel);
        }
    }
}
