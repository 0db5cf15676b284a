/// <summary>
/// The pad inputs handed to the focus dialogs of the UI, and the focus notices.
/// </summary>
public enum XBoxControll
{
    /// <summary>
    /// Members take their ints by declaration order, so inserting one renumbers every member after
    /// it.
    /// </summary>
    ChangeFocus,
    PostChangeFocus,
    PressAButton,
    Cancel,
    Start,
    PressLB,
    PressRB,
    DPadUp,
    DPadDown,
    DPadLeft,
    DPadRight,
    LeftStickUp,
    LeftStickDown,
    LeftStickLeft,
    LeftStickRight,
    RightStickUp,
    RightStickDown,
    RightStickLeft,
    RightStickRight,
}
