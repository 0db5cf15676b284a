/*
 * Controller for the letter cursor whose empty constructor and initializer only defer to the base
 * class, adding nothing.
 */
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// LetterCursor 컨트롤러
    /// </summary>
    public class LetterCursorController : LetterCursorControllerBase
    {
        public LetterCursorController()
        {
            
        }
        
        public override void InitializeLetterCursor(LetterCursorViewModel viewModel)
        {
            base.InitializeLetterCursor(viewModel);
        }
    }
}
