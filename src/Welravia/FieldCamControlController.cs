/*
 * Controller for the field camera view model; its initialization only calls the base controller
 * and adds nothing else.
 */
using uFrame.MVVM;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using uFrame.Kernel;

namespace Welravia
{
    public class FieldCamControlController : FieldCamControlControllerBase
    {
        public FieldCamControlController()
        {
        }

        public override void InitializeFieldCamControl(FieldCamControlViewModel viewModel)
        {
            base.InitializeFieldCamControl(viewModel);
        }
    }
}
