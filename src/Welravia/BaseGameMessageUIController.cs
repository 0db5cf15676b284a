/*
 * Initializes a game message UI view model by deferring wholly to the base class, adding no
 * behaviour of its own.
 */
using DG.Tweening;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    public class BaseGameMessageUIController : BaseGameMessageUIControllerBase
    {
        public override void InitializeBaseGameMessageUI(BaseGameMessageUIViewModel viewModel)
        {
            base.InitializeBaseGameMessageUI(viewModel);
        }
    }
}
