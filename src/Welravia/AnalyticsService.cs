namespace Welravia
{
    /// <summary>
    /// The analytics side of the game: the flow channels an illustration purchase is reported with
    /// (AnalyticsIllustPurchaseEvent.FlowChannel).
    /// </summary>
    public class AnalyticsService
    {
        /// <summary>
        /// Adding a value here adds a flow channel that an illustration purchase can be reported
        /// with.
        /// </summary>
        public enum IllustPurchaseType
        {
            PopupBeforeQuest,
            UI,
        }
    }
}
