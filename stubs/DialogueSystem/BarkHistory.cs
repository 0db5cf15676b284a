// Replacement for the Pixel Crushers Dialogue System's BarkHistory and BarkOrder: which of a bark conversation's
// valid lines a speaker says next.
namespace PixelCrushers.DialogueSystem
{
    public enum BarkOrder
    {
        /// <summary>The lines in turn, starting over after the last.</summary>
        Sequential
    }

    public class BarkHistory
    {
        private readonly BarkOrder _order;
        private int _index;

        public BarkHistory(BarkOrder order)
        {
            _order = order;
        }

        /// <summary>The index of the next line out of the given number of valid lines.</summary>
        internal int GetNextIndex(int count)
        {
            if (count <= 0) return -1;
            if (_index >= count) _index = 0;
            return _index++;
        }
    }
}
