using System;

namespace Welravia
{
    /// <summary>
    /// Where the trigger icon stands above an object in one of its statuses (local position).
    /// </summary>
    [Serializable]
    public class TriggerIconOffsetInfo
    {
        /// <summary>
        /// Status this entry applies to. offSetX and offSetY are the icon's local X and Y.
        /// </summary>
        public ObjectStatus objStatus;
        public float offSetX;
        public float offSetY;
    }
}
