/*
 * Controller for the currency UI whose empty constructor and initializer add nothing beyond what
 * the base class does.
 */
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// CurrencyUI 컨트롤러
    /// </summary>
    public class CurrencyUIController : CurrencyUIControllerBase
    {
        public CurrencyUIController()
        {
            
        }
        
        public override void InitializeCurrencyUI(CurrencyUIViewModel viewModel)
        {
            base.InitializeCurrencyUI(viewModel);
        }
    }
}
