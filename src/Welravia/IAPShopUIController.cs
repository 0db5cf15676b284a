/*
 * Controller for the in-app purchase shop UI whose constructor is empty and whose initializer only
 * calls the base.
 */
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// IAPShopUI 컨트롤러
    /// </summary>
    public class IAPShopUIController : IAPShopUIControllerBase
    {
        public IAPShopUIController()
        {
            
        }
        
        public override void InitializeIAPShopUI(IAPShopUIViewModel viewModel)
        {
            base.InitializeIAPShopUI(viewModel);
        }
    }
}
