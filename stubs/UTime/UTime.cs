// Stand-in for the UTime network-time plug-in: no time server is reached; it answers from this machine's clock.
using System;

namespace Assets.UTime
{
    public static class UTime
    {
        public static void GetUtcTimeAsync(Action<bool, string, DateTime> callback)
        {
            callback(true, null, DateTime.UtcNow);
        }
    }
}
