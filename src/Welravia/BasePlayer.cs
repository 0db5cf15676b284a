namespace Welravia
{
    /// <summary>
    /// The player's forced control block, set by minigames while they run.
    /// </summary>
    public static class BasePlayer
    {
        /// <summary>
        /// Reads false and drops writes while MMTools.Player is null, so a block set before the
        /// player exists is lost.
        /// </summary>
        public static bool ForceBlockControl
        {
            get { return MMTools.Player != null && MMTools.Player.BasePlayer.ForceBlockControl; }
            set
            {
                if (MMTools.Player != null)
                {
                    MMTools.Player.BasePlayer.ForceBlockControl = value;
                }
            }
        }
    }
}
