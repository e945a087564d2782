/*
 * Runs a line-based chat client over TCP. Init stores the user and the server address. Connect
 * queues the greeting and join lines, then starts a background thread that opens the socket,
 * flushes the queued lines and reads server lines into a concurrent queue. Update drains that
 * queue on the game thread and raises the matching events. The pending list is also the lock
 * around the writer, which both threads use.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace DraviBex.ChatClient
{
    /// <summary>
    /// A chat client: one TCP connection to the chat server, one tab-separated line a message. The server's lines are
    /// read on a background thread and raise the events on the game's thread, in Update.
    /// </summary>
    public class ChatClientUnity : MonoBehaviour
    {
        public event Action OnConnected;
        public event Action OnDisconnected;
        public event Action<string> OnJoinChannel;
        public event Action<string> OnLeaveChannel;
        public event Action<string, string> OnReceiveMessage;

        /// <summary>
        /// Filled by the background thread and emptied only in Update. Besides split server lines,
        /// it carries the thread's own CONNECTED and DISCONNECTED markers.
        /// </summary>
        private readonly ConcurrentQueue<string[]> _received = new ConcurrentQueue<string[]>();
        /// <summary>
        /// Holds tab-joined lines written before the stream exists. It is also locked whenever
        /// _writer is read or set.
        /// </summary>
        private readonly List<string> _pending = new List<string>();
        private string _host;
        private int _port;
        private string _channel;
        private TcpClient _tcp;
        private StreamWriter _writer;

        public string User { get; private set; }

        /// <summary>
        /// Must be called before Connect: HELLO uses User, and Run reads _host and _port.
        /// </summary>
        public void Init(string user, string host, int port)
        {
            User = user;
            _host = host;
            _port = port;
        }

        /// <summary>Connects in the background, names this client (user, guid) to the server and joins the channel.</summary>
        public void Connect(string channel, Guid guid)
        {
            _channel = channel;
            _tcp = new TcpClient();
            // The writer is still unset at this point, so HELLO and then JOIN land in _pending and
            // reach the server first, in that order.
            Write("HELLO", User, guid.ToString());
            Write("JOIN", channel);
            // The thread gets its own reference, so a later Connect that replaces _tcp does not
            // change which client the thread serves.
            var tcp = _tcp;
            new Thread(() => Run(tcp)) { IsBackground = true }.Start();
        }

        /// <summary>Sends a message to the other members of the channel.</summary>
        public void Send(string message)
        {
            // Before the connection is made, the message is queued. For example, Send("hi") on
            // channel "lobby" writes "MSG\tlobby\thi".
            Write("MSG", _channel, message);
        }

        private void Run(TcpClient tcp)
        {
            try
            {
                // This blocks only the background thread. A failure skips straight to the catch.
                tcp.Connect(_host, _port);
                _received.Enqueue(new[] { "CONNECTED" });
                // Setting the writer and flushing happen under one lock. Without it, a Write from
                // the game thread could go out ahead of the queued HELLO and JOIN lines. AutoFlush
                // sends every line at once, and the encoding writes no byte-order mark.
                lock (_pending)
                {
                    _writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
                    _pending.ForEach(_writer.WriteLine);
                    _pending.Clear();
                }
                var reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Splitting into at most four parts keeps tabs inside the last field. For
                    // example, "MSG\tlobby\tbob\thi\tthere" becomes ["MSG", "lobby", "bob",
                    // "hi\tthere"].
                    _received.Enqueue(line.Split(new[] { '\t' }, 4));
                }
            }
            catch (Exception e) when (e is SocketException || e is IOException || e is ObjectDisposedException)
            {
                // Closing _tcp in OnDestroy makes the blocked read fail with one of these
                // exceptions, which ends the loop here.
                Debug.Log("ChatClientUnity: " + e.Message);
            }
            // Queued both when the server closes the stream (ReadLine returns null) and after a
            // caught error.
            _received.Enqueue(new[] { "DISCONNECTED" });
        }

        // Lines wait until the connection is made.
        private void Write(params string[] fields)
        {
            lock (_pending)
            {
                if (_writer == null)
                {
                    _pending.Add(string.Join("\t", fields));
                }
                else
                {
                    _writer.WriteLine(string.Join("\t", fields));
                }
            }
        }

        private void Update()
        {
            // Drains everything queued so far, so all events fire on the game thread. Unknown
            // commands and empty lines match no case and are dropped. A MSG line with fewer than
            // four fields throws IndexOutOfRangeException.
            while (_received.TryDequeue(out string[] line))
            {
                switch (line[0])
                {
                    case "CONNECTED":
                        OnConnected?.Invoke();
                        break;
                    case "DISCONNECTED":
                        OnDisconnected?.Invoke();
                        break;
                    case "JOINED":
                        OnJoinChannel?.Invoke(line[1]);
                        break;
                    case "LEFT":
                        OnLeaveChannel?.Invoke(line[1]);
                        break;
                    case "MSG":
                        OnReceiveMessage?.Invoke(line[2], line[3]);
                        break;
                }
            }
        }

        private void OnDestroy()
        {
            // _tcp is null if Connect was never called.
            _tcp?.Close();
        }
    }
}
