/*
 * Popup UI controller that adds nothing to its base.
 */
using uFrame.MVVM;
using uFrame.MVVM.Services;

namespace Welravia
{
    public class BasePopupUIController : BasePopupUIControllerBase
    {
    }
}
