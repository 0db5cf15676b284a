/*
 * Enums for popups: the modal kind, the predefined kind, and text alignment. Their zero defaults
 * are None, Notification and Center.
 */
namespace Welravia
{
    public enum ModalPopupType
    {
        None,
        Notification,
        Unlock,
        Teatime,
    }

    public enum PredefinedPopupType
    {
        Notification,
        Warning,
        QuitGame,
        ShortageOfCurrency,
    }

    public enum AlignmentType
    {
        Center,
        Left,
        Right,
    }
}
