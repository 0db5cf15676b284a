namespace Welravia
{
    /// <summary>
    /// What a field object is; also the name of the Lua actor field "ObjectType" and of the folders under "_GameSceneRoot/Field".
    /// </summary>
    public enum ObjectType
    {
        /// <summary>
        /// Member names are matched as text against Lua fields and folder names. Renaming a member
        /// breaks that match.
        /// </summary>
        None,
        Character,
        Item,
        Portal,
        Setting,
        Tile,
        Position,
        Position_Entrance,
        Position_QuestCancel,
        Trigger,
        Tutorial,
        Minigame,
        Dummy,
    }

    /// <summary>
    /// The state of a field object, kept in its Lua actor field "Status" ("Status_0", "Status_1", ...).
    /// Status_0: the object is gone. Status_n (n > 0) reads its look from the GDE object status "{name}_{n - 1}".
    /// </summary>
    public enum ObjectStatus
    {
        /// <summary>
        /// Status_n has the enum value n, so the order must stay as it is.
        /// </summary>
        Status_0,
        Status_1,
        Status_2,
        Status_3,
        Status_4,
        Status_5,
        Status_6,
        Status_7,
        Status_8,
        Status_9,
    }

    /// <summary>
    /// The way a character faces, as CharacterAutoAction's direction index (0 down, then clockwise).
    /// </summary>
    public enum ObjectDirection
    {
        Down,
        LeftDown,
    }
}
