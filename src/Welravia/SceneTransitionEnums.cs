/*
 * Enums for scene transitions and setup stages. Each enum starts at 0, so an unset field holds the
 * first member, such as SceneTransitionType.None or LoadingType.BlackScreen.
 */
namespace Welravia
{
    public enum SceneTransitionType
    {
        None,
        LevelToLevel,
        MenuToGame,
        GameToMenu,
    }

    public enum LoadingType
    {
        BlackScreen,
        Hint,
    }

    public enum LevelEndReadyEventState
    {
        Start,
        End,
    }

    public enum LevelSceneSetupEventState
    {
        SetupStart,
        SetupEnd,
        Instantiating,
        Instantiated,
    }

    public enum SceneSetupEventState
    {
        End,
    }

    public enum LevelStartReadyEventState
    {
        Start,
        End,
    }
}
