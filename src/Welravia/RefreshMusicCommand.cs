/*
 * Adds a constructor that sets both fade durations, which default to 1 for fade-in and 1.5 for
 * fade-out.
 */
namespace Welravia
{
    public class RefreshMusicCommand : RefreshMusicCommandBase
    {
        public RefreshMusicCommand(float fiDuration = 1f, float foDuration = 1.5f)
        {
            FadeInDuration = fiDuration;
            FadeOutDuration = foDuration;
        }
    }
}
