/*
 * Sound layers. Menu is 0, so an unset SoundLayer reads as Menu.
 */
namespace Welravia
{
    public enum SoundLayer
    {
        Menu,
        Level,
        Event,
        Stone,
    }
}
