// Replacement for the Pixel Crushers Dialogue System's DialogueDebug: the prefix of its log lines and whether
// information and errors are logged (errors and warnings are; information is not).
namespace PixelCrushers.DialogueSystem
{
    public static class DialogueDebug
    {
        public const string Prefix = "Dialogue System";

        public static bool LogInfo => false;

        public static bool LogErrors => true;
    }
}
