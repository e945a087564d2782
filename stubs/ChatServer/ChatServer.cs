// Stands in for the game's chat server (the host of DraviBex.ChatClient): TCP on 127.0.0.1, one tab-separated line a
// message. A client names itself (HELLO user guid), joins channels (JOIN channel, answered JOINED),
// and each message (MSG channel text) goes to the channel's other members as MSG channel user text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Chat
{
    public static class ChatServer
    {
        private static readonly Dictionary<string, List<Member>> _channels = new Dictionary<string, List<Member>>();
        private static TcpListener _listener;

        /// <summary>The port: the CHAT_PORT setting, else 8001 (the chat example's port).</summary>
        public static int Port
        {
            get { return int.TryParse(Environment.GetEnvironmentVariable("CHAT_PORT"), out int port) ? port : 8001; }
        }

        /// <summary>Starts the server in this process unless one already answers at Port (or it runs there); true when started here.</summary>
        public static bool StartUnlessAnswering()
        {
            if (_listener != null && ((IPEndPoint)_listener.LocalEndpoint).Port == Port)
            {
                return false;
            }
            try
            {
                using (var probe = new TcpClient())
                {
                    probe.Connect(IPAddress.Loopback, Port);
                    return false;
                }
            }
            catch (SocketException)
            {
            }
            var listener = _listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var tcp = listener.AcceptTcpClient();
                    new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            return true;
        }

        private static void Serve(TcpClient tcp)
        {
            var member = new Member { Writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true } };
            try
            {
                var reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var fields = line.Split(new[] { '\t' }, 3);
                    lock (_channels)
                    {
                        switch (fields[0])
                        {
                            case "HELLO":
                                member.User = fields[1];
                                break;
                            case "JOIN":
                                Members(fields[1]).Add(member);
                                member.Send("JOINED\t" + fields[1]);
                                break;
                            case "MSG":
                                if (Members(fields[1]).Contains(member))
                                {
                                    Members(fields[1]).FindAll(m => m != member).ForEach(m => m.Send("MSG\t" + fields[1] + "\t" + member.User + "\t" + fields[2]));
                                }
                                break;
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            lock (_channels)
            {
                foreach (var members in _channels.Values)
                {
                    members.Remove(member);
                }
            }
            tcp.Close();
        }

        private static List<Member> Members(string channel)
        {
            if (!_channels.TryGetValue(channel, out List<Member> members))
            {
                members = _channels[channel] = new List<Member>();
            }
            return members;
        }

        private class Member
        {
            public string User;
            public StreamWriter Writer;

            // A member whose connection broke is dropped by its own thread.
            public void Send(string line)
            {
                try
                {
                    Writer.WriteLine(line);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
