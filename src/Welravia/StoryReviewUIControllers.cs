/*
 * Controller for the story review UI; its initialization override only calls the base, adding no
 * setup of its own to the view model.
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
    public class StoryReviewUIController : StoryReviewUIControllerBase
    {
        
        public override void InitializeStoryReviewUI(StoryReviewUIViewModel viewModel)
        {
            base.InitializeStoryReviewUI(viewModel);
        }
    }
}
