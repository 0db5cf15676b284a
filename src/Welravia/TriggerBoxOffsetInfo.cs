using System;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// The trigger box of an object in one of its statuses: the box collider's offset, size and rotation.
    /// </summary>
    [Serializable]
    public class TriggerBoxOffsetInfo
    {
        /// <summary>
        /// The other fields apply only while the object is in this status.
        /// </summary>
        public ObjectStatus objStatus;
        public Vector2 offset;
        public Vector2 size;
        public Vector3 rotation;
    }
}
