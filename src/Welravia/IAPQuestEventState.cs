namespace Welravia
{
    /// <summary>
    /// Declares the IAP quest event states Start, End and Cancel, valued 0 to 2.
    /// </summary>
    public enum IAPQuestEventState
    {
        Start,
        End,
        Cancel,
    }
}
