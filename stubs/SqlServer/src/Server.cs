using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>Accepts connections on 127.0.0.1 and runs a session for each on its own thread.</summary>
    public static class Server
    {
        /// <summary>Starts listening (port 0 takes a free port); stop it with the listener's Stop.</summary>
        public static TcpListener Start(int port, string dataFolder)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            var thread = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        client.NoDelay = true;
                        var session = new TdsSession(client, dataFolder);
                        new Thread(session.Run) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                }
                catch (System.ObjectDisposedException)
                {
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        public static int Port(TcpListener listener)
        {
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }
    }
}
