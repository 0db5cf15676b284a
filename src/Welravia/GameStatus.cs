/*
 * Declares the game's status enums: GameStatus, with twelve states from None to GameToMainMenu,
 * Push and Pop change types for status and UI depth, and the kinds of event, popup and
 * normal-status action. Each enum numbers its values from zero in declaration order.
 */
namespace Welravia
{
    public enum GameStatus
    {
        None,
        MainMenu,
        LevelLoading,
        LevelLoaded,
        Normal,
        Popup,
        Event,
        EventEnd,
        Minigame,
        Ads,
        Ending,
        GameToMainMenu,
    }

    public enum GameStatusChangeType
    {
        Push,
        Pop,
    }

    public enum EventType
    {
        None,
        Quest,
        Direction,
    }

    public enum PopupType
    {
        None,
        NewScreen,
        OnScreen,
    }

    public enum NormalStatusActionType
    {
        Tutorial,
        IllustOpen,
        IAPQuestOpen,
        RateApp,
        PromotionPopup,
        KickstarterPopup,
    }

    public enum UIDepthChangeType
    {
        Push,
        Pop,
    }
}
