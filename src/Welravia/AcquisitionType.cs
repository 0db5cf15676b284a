/*
 * Names three acquisition types: MainCampaign, Ending and Gold.
 */
namespace Welravia
{
    public enum AcquisitionType
    {
        MainCampaign,
        Ending,
        Gold,
    }
}
