/*
 * Controller for the keyword bar; its empty constructor and base-only initializer add no behaviour
 * of their own.
 */
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// KeywordBar 컨트롤러
    /// </summary>
    public class KeywordBarController : KeywordBarControllerBase
    {
        public KeywordBarController()
        {
            
        }
        
        public override void InitializeKeywordBar(KeywordBarViewModel viewModel)
        {
            base.InitializeKeywordBar(viewModel);
        }
    }
}
