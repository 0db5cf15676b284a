/*
 * Controller for the crown event popup UI; its constructor is empty and initialization only defers
 * to the base class, adding no behaviour.
 */
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// CrownEventPopupUI 컨트롤러
    /// </summary>
    public class CrownEventPopupUIController : CrownEventPopupUIControllerBase
    {
        public CrownEventPopupUIController()
        {
            
        }
        
        public override void InitializeCrownEventPopupUI(CrownEventPopupUIViewModel viewModel)
        {
            base.InitializeCrownEventPopupUI(viewModel);
        }
    }
}
