/*
 * Starts a TCP listener on a free loopback port and points NetworkStandIn.Target at it. It answers
 * connections on a background task until disposed, when the target is reset to the closed one.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace Welravia.Tests
{
    /// <summary>The internet as the game's connection check sees it, served on this machine: a loopback server that
    /// answers every request with a short page, and the network stand-in pointed at it until disposed.</summary>
    public sealed class LoopbackInternet : IDisposable
    {
        /// <summary>
        /// Port 0 lets the operating system pick a free port, which is read back from
        /// LocalEndpoint.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();

        public LoopbackInternet()
        {
            _listener.Start();
            NetworkStandIn.Target = "http://127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port + "/";
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            // Content-Length 13 matches the 13 bytes of <html></html>, and Connection: close tells
            // the client nothing more follows on this socket.
            var page = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nContent-Length: 13\r\nConnection: close\r\n\r\n<html></html>");
            while (!_stop.IsCancellationRequested)
            {
                try
                {
                    using (var client = await _listener.AcceptTcpClientAsync(_stop.Token))
                    using (var stream = client.GetStream())
                    {
                        var buffer = new byte[4096];
                        // One read consumes the request without parsing it, and the reply is the
                        // same whatever was asked.
                        await stream.ReadAsync(buffer, 0, buffer.Length, _stop.Token);
                        await stream.WriteAsync(page, 0, page.Length, _stop.Token);
                    }
                }
                catch (Exception) when (_stop.IsCancellationRequested) { return; }
                catch (SocketException) { }
                catch (System.IO.IOException) { }
            }
        }

        public void Dispose()
        {
            // Cancelling before stopping the listener means the pending accept's failure is caught
            // by the cancellation filter and the loop returns.
            _stop.Cancel();
            _listener.Stop();
            NetworkStandIn.Target = NetworkStandIn.ClosedTarget;
        }
    }
}
