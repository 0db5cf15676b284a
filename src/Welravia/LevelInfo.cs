using System;
using PixelCrushers.DialogueSystem;

namespace Welravia
{
    /// <summary>
    /// A level by name with the level group it belongs to (the Dialogue System location field "LevelGroup"):
    /// the loading screen picks its world illustration by it, a portal lists the levels it leads to.
    /// </summary>
    [Serializable]
    public class LevelInfo
    {
        public string LevelName;
        public string LevelGroup;

        /// <summary>
        /// Parameterless constructor so a serializer can create the object and fill both fields
        /// itself.
        /// </summary>
        public LevelInfo()
        {
        }

        public LevelInfo(string levelName)
        {
            LevelName = levelName;
            // The group is read once, when the object is built. A later change to the location's
            // field is not seen, and levelName must match a Dialogue System location name.
            LevelGroup = DialogueLua.GetLocationField(levelName, "LevelGroup").AsString;
        }
    }
}
