using System;
using System.Linq;

public static class StringExtensions
{
    /// <summary>Whether the list, split at the separators, holds the value as one of its items.</summary>
    public static bool Contains(this string list, char[] separator, string value)
    {
        // Matches whole items only. With separator ',' the list "ab,cd" holds "cd" but not "c",
        // and empty items are dropped.
        return list.Split(separator, StringSplitOptions.RemoveEmptyEntries).Contains(value);
    }
}
