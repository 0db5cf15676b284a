namespace Welravia
{
    /// <summary>
    /// The group of levels a map piece stands for; the dialogue database names its location "LevelGroup_{name}"
    /// and each level location's "LevelGroup" field holds the name.
    /// </summary>
    public enum LevelGroup
    {
        /// <summary>
        /// None is the zero value, so a field of this type that is never set reads as None.
        /// </summary>
        None,
        Mayfair,
        Soho,
        Westminster,
        Marylebone,
        Whitechapel,
        Limehouse,
    }

    /// <summary>
    /// The world a map piece belongs to; the dialogue database names its location "WorldGroup{name}". No code names a value yet.
    /// </summary>
    public enum WorldGroup
    {
    }
}
