/*
 * Starts a pyftpdlib server as a python3 child process on a free loopback port. It serves a fresh
 * temporary folder with write access for one fixed user, and the constructor waits until the
 * server accepts connections. Dispose stops the server and removes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Garretor.Dispenser.Tests
{
    /// <summary>
    /// Debian's pyftpdlib on a free loopback port, serving a temporary folder.
    /// </summary>
    public sealed class FtpServerFixture : IDisposable
    {
        public const string User = "disp";
        public const string Pass = "disp-pass";

        private readonly Process _server;

        public FtpServerFixture()
        {
            // Port 0 lets the system pick a free port, which is read and then released so the
            // server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Directory.CreateDirectory(Root);
            _server = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                $"-m pyftpdlib -i 127.0.0.1 -p {Port} -u {User} -P {Pass} -d {Root} -w")
            {
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            });
            _server.BeginErrorReadLine();
            _server.BeginOutputReadLine();

            // Retries every 100 ms for up to about ten seconds. Once tries reach 100 or the
            // process has exited, the SocketException escapes and the fixture fails.
            for (var tries = 0; ; tries++)
            {
                try
                {
                    using var client = new TcpClient("127.0.0.1", Port);
                    break;
                }
                catch (SocketException) when (tries < 100 && !_server.HasExited)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public int Port { get; }

        public string Root { get; } = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid());

        public void Dispose()
        {
            _server.Kill();
            _server.WaitForExit();
            Directory.Delete(Root, true);
        }
    }
}
