// Replacement for the Pixel Crushers Dialogue System's Localization: the current language code ("en", "ko",
// "zhchs", ...); empty means the database's default texts.
namespace PixelCrushers.DialogueSystem
{
    public static class Localization
    {
        public static string Language { get; set; } = string.Empty;
    }
}
