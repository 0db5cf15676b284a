namespace Welravia
{
    /// <summary>
    /// How many directions a character's body has animations for (GDE object status "directionType").
    /// </summary>
    public enum CharacterDirectionType
    {
        /// <summary>
        /// None is the default zero value of an unset CharacterDirectionType.
        /// </summary>
        None,
        Four,
        Eight,
    }
}
