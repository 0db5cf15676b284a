/*
 * Declares enums for ads type and for crown and promotion event states; PromotionEventState has no
 * values.
 */
namespace Welravia
{
    public enum AdsType
    {
        Hint,
        Shop,
    }

    public enum CrownEventState
    {
        GetReward,
        End,
    }

    public enum PromotionEventState
    {
    }
}
