// Stand-in for the machine's network as the engine sees it: closed. Every http:// and https:// request that the
// game makes through System.Net.WebRequest (its internet check, for one) goes to NetworkStandIn.Target on this
// machine instead of the address it names: by default a closed port, so the request fails and the game sees
// itself offline. A test may point Target at a server of its own on the loopback address. No other address is
// ever reached.
using System;
using System.Net;

namespace UnityEngine
{
    public static class NetworkStandIn
    {
        /// <summary>A closed port on this machine: requests are refused at once.</summary>
        public const string ClosedTarget = "http://127.0.0.1:9/";

        private static bool _installed;

        /// <summary>Where every web request of the game goes (an address on this machine).</summary>
        public static string Target { get; set; } = ClosedTarget;

        /// <summary>Closes the network again (called by EngineLoop.Reset): requests go to the closed port.</summary>
        public static void Reset()
        {
            Target = ClosedTarget;
            if (_installed) return;
            _installed = true;
            var redirect = new Redirect();
            WebRequest.RegisterPrefix("http://", redirect);
            WebRequest.RegisterPrefix("https://", redirect);
        }

        private sealed class Redirect : IWebRequestCreate
        {
            public WebRequest Create(Uri uri)
            {
                var target = new Uri(Target);
                if (!target.IsLoopback) throw new InvalidOperationException("The network stand-in only reaches this machine: " + Target);
#pragma warning disable SYSLIB0014
                return WebRequest.CreateHttp(target);
#pragma warning restore SYSLIB0014
            }
        }
    }
}
