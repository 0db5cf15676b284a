/*
 * Adds no members, so its JSON handling comes entirely from ClosePromotionPopupUICommandBase.
 */
namespace Welravia
{
    public class ClosePromotionPopupUICommand : Welravia.ClosePromotionPopupUICommandBase
    {

    }
}
