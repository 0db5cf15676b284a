using uFrame.MVVM;

namespace Welravia
{
    public class BaseStoryReviewUIController : BaseStoryReviewUIControllerBase
    {
    }
}
