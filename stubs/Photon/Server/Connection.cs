// Stand-in for Photon's client peer socket: a TCP connection to the Photon stand-in server. A background thread
// connects and reads; what arrives waits in Inbox (with "_open" and "_closed" for the socket's own news) until the
// game's thread takes it in a frame.
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;

namespace PhotonStandIn
{
    internal sealed class Connection
    {
        private readonly TcpClient _tcp = new TcpClient();
        private NetworkStream _stream;

        internal readonly ConcurrentQueue<object[]> Inbox = new ConcurrentQueue<object[]>();

        internal Connection(string host, int port)
        {
            new Thread(() =>
            {
                try
                {
                    _tcp.Connect(host, port);
                    _tcp.NoDelay = true;
                    _stream = _tcp.GetStream();
                    Inbox.Enqueue(new object[] { "_open" });
                    while (true)
                    {
                        Inbox.Enqueue(Wire.Receive(_stream));
                    }
                }
                catch (System.Exception)
                {
                    Inbox.Enqueue(new object[] { "_closed" });
                }
            }) { IsBackground = true, Name = "Photon client" }.Start();
        }

        internal void Send(params object[] message)
        {
            lock (this)
            {
                try
                {
                    Wire.Send(_stream, message);
                }
                catch (System.Exception e) when (!(e is System.NotSupportedException))
                {
                    // A broken socket: the reading thread reports it as "_closed".
                }
            }
        }

        /// <summary>Closes the socket; with bye the server lets the client leave at once, else it waits as for a lost client.</summary>
        internal void Close(bool bye)
        {
            if (bye && _stream != null)
            {
                Send("bye");
            }
            _tcp.Close();
        }
    }
}
