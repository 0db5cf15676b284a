using System;

namespace Welravia
{
    /// <summary>A line of the letter minigame: its height and where the cursor's run along it ends.</summary>
    [Serializable]
    public class LinePosition
    {
        public float YPosition;
        public float EndXPosition;
    }
}
