namespace Welravia
{
    /// <summary>
    /// The characters the player can play: the Lua actor field "Player.CharacterType" holds one of these names.
    /// NotDefined: a level scene that leaves the player's character as it is.
    /// </summary>
    public enum FellowName
    {
        /// <summary>
        /// Listed first, so it is default(FellowName), the value 0.
        /// </summary>
        NotDefined,
        Utterson,
        Hyde,
        Jekyll,
        Lanyon,
    }
}
