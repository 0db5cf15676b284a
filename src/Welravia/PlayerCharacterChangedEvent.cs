namespace Welravia
{
    /// <summary>
    /// Published when the player has become another character (BasePlayerController.SetPlayerCharacterType).
    /// </summary>
    public class PlayerCharacterChangedEvent
    {
        /// <summary>
        /// Name of the character the player has just become.
        /// </summary>
        public string nextPlayerName;
    }
}
