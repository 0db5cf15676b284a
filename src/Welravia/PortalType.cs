namespace Welravia
{
    /// <summary>
    /// The kind of a portal (BasePortalViewModel.Type). No code names a value yet.
    /// </summary>
    public enum PortalType
    {
    }
}
