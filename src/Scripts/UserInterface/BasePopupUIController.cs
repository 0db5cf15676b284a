using uFrame.MVVM;

namespace Welravia
{
    public class BasePopupUIController : BasePopupUIControllerBase
    {
    }
}
