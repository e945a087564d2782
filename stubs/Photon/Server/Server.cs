// Stand-in for the Photon server (PUN's cloud): a plain relay on 127.0.0.1 at the port of the setting PHOTON_PORT.
// It keeps the lobby (players, the rooms with their lobby properties) and each room's players, properties and cached
// events, and relays instantiations, RPCs and serialize streams between the clients of a room. The start runs it
// in-process when none answers at that port, so the first start hosts it and a second one joins.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace PhotonStandIn
{
    public sealed class Server
    {
        public const int DefaultPort = 5055;

        private static Server _running;

        private readonly int _port;
        private readonly TcpListener _listener;
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private readonly List<Peer> _peers = new List<Peer>();
        private readonly List<GameRoom> _rooms = new List<GameRoom>();

        private class Peer
        {
            public TcpClient Tcp;
            public string Nick = "";
            public Hashtable Props = new Hashtable();
            public GameRoom Room;
            public int Actor;
            public bool InLobby;

            public void Send(params object[] message)
            {
                lock (this)
                {
                    try
                    {
                        Wire.Send(Tcp.GetStream(), message);
                    }
                    catch (Exception e) when (!(e is NotSupportedException))
                    {
                        // Gone: its reading thread drops it.
                    }
                }
            }
        }

        private class GameRoom
        {
            public string Name;
            public byte MaxPlayers;
            public bool IsOpen;
            public bool IsVisible;
            public Hashtable Props;
            public string[] LobbyKeys;
            public int PlayerTtl;
            public int LastActor;
            public readonly List<Peer> Peers = new List<Peer>();
            public readonly List<KeyValuePair<int, object[]>> Cache = new List<KeyValuePair<int, object[]>>();

            public bool Full
            {
                get { return MaxPlayers > 0 && Peers.Count >= MaxPlayers; }
            }

            public Hashtable LobbyProps()
            {
                var props = new Hashtable();
                foreach (string key in LobbyKeys.Where(k => Props.ContainsKey(k)))
                {
                    props[key] = Props[key];
                }
                return props;
            }
        }

        /// <summary>The port of the setting: the environment variable PHOTON_PORT, else 5055.</summary>
        public static int Port
        {
            get { return int.TryParse(Environment.GetEnvironmentVariable("PHOTON_PORT"), out int port) ? port : DefaultPort; }
        }

        /// <summary>Starts a server at the setting's port unless one answers there; true when this process hosts it.</summary>
        public static bool StartUnlessAnswering()
        {
            int port = Port;
            if (_running != null && _running._port == port)
            {
                return true;
            }
            try
            {
                using (var probe = new TcpClient())
                {
                    probe.Connect(IPAddress.Loopback, port);
                    return false;
                }
            }
            catch (SocketException)
            {
            }
            _running?._listener.Stop();
            _running = null;
            try
            {
                _running = new Server(port);
                UnityEngine.Debug.Log("Photon stand-in server listening on 127.0.0.1:" + port);
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private Server(int port)
        {
            _port = port;
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "Photon server" }.Start();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var peer = new Peer { Tcp = _listener.AcceptTcpClient() };
                    peer.Tcp.NoDelay = true;
                    new Thread(() => Serve(peer)) { IsBackground = true, Name = "Photon server peer" }.Start();
                }
            }
            catch (Exception)
            {
                // Stopped.
            }
        }

        private void Serve(Peer peer)
        {
            bool bye = false;
            try
            {
                while (!bye)
                {
                    object[] message = Wire.Receive(peer.Tcp.GetStream());
                    bye = (string)message[0] == "bye";
                    lock (this)
                    {
                        Handle(peer, message);
                    }
                }
            }
            catch (Exception)
            {
            }
            peer.Tcp.Close();
            lock (this)
            {
                _peers.Remove(peer);
                // Unlike Photon, an inactive client here cannot rejoin within PlayerTtl; it is
                // dropped when the delay ends.
                if (peer.Room != null && !bye && peer.Room.PlayerTtl > 0)
                {
                    // A lost client stays in its room, inactive, for the room's PlayerTtl: the others see it stop updating.
                    Task.Delay(peer.Room.PlayerTtl).ContinueWith(t => { lock (this) { Leave(peer); } });
                }
                else
                {
                    Leave(peer);
                }
                Changed();
            }
        }

        private void Handle(Peer peer, object[] message)
        {
            if (peer.Room == null && (string)message[0] is "roomprops" or "playerprops" or "nick" or "send")
            {
                // Sent for a room that the peer has left (before the client saw its leave confirmed): dropped.
                return;
            }
            switch ((string)message[0])
            {
                case "hello":
                    peer.Nick = (string)message[1];
                    _peers.Add(peer);
                    peer.Send("welcome", _clock.ElapsedMilliseconds);
                    Changed();
                    break;
                case "lobby":
                    peer.InLobby = true;
                    peer.Send("lobby");
                    peer.Send("rooms", RoomList());
                    break;
                case "create":
                    string name = (string)message[1] ?? Guid.NewGuid().ToString();
                    if (_rooms.Any(r => r.Name == name))
                    {
                        peer.Send("fail", "create", 32766, "A game with the specified id already exist.");
                        break;
                    }
                    var room = new GameRoom
                    {
                        Name = name, MaxPlayers = (byte)message[2], IsOpen = (bool)message[3], IsVisible = (bool)message[4], Props = (Hashtable)message[5] ?? new Hashtable(),
                        LobbyKeys = (string[])message[6] ?? new string[0], PlayerTtl = (int)message[7]
                    };
                    _rooms.Add(room);
                    Enter(peer, room, true, (Hashtable)message[8], (string)message[9]);
                    break;
                case "join":
                    GameRoom wanted = _rooms.FirstOrDefault(r => r.Name == (string)message[1]);
                    if (wanted == null || !wanted.IsOpen || wanted.Full)
                    {
                        peer.Send("fail", "join", wanted == null ? 32758 : wanted.IsOpen ? 32765 : 32764,
                            wanted == null ? "Game does not exist" : wanted.IsOpen ? "Game full" : "Game closed");
                        break;
                    }
                    Enter(peer, wanted, false, (Hashtable)message[2], (string)message[3]);
                    break;
                case "random":
                    var expected = (Hashtable)message[1] ?? new Hashtable();
                    byte max = (byte)message[2];
                    // As on Photon, the expected properties match the rooms' lobby properties.
                    GameRoom match = _rooms.FirstOrDefault(r => r.IsVisible && r.IsOpen && !r.Full && (max == 0 || r.MaxPlayers == max)
                        && expected.Keys.Cast<object>().All(k => Equals(r.LobbyProps()[k], expected[k])));
                    if (match == null)
                    {
                        peer.Send("fail", "random", 32760, "No match found");
                        break;
                    }
                    Enter(peer, match, false, (Hashtable)message[3], (string)message[4]);
                    break;
                case "leave":
                    Leave(peer);
                    peer.Send("left");
                    break;
                case "roomprops":
                    global::Room.Merge(peer.Room.Props, (Hashtable)message[1]);
                    Others(peer, "roomprops", message[1]);
                    Changed();
                    break;
                case "playerprops":
                    Peer target = peer.Room.Peers.FirstOrDefault(p => p.Actor == (int)message[1]);
                    if (target != null)
                    {
                        global::Room.Merge(target.Props, (Hashtable)message[2]);
                        Others(peer, "playerprops", message[1], message[2]);
                    }
                    break;
                case "nick":
                    peer.Nick = (string)message[1];
                    Others(peer, "nick", peer.Actor, peer.Nick);
                    break;
                case "send":
                    // An event of the room: 0 to the others, 2 to one actor; cached ones reach later joiners too.
                    int mode = (int)message[1];
                    if ((bool)message[3])
                    {
                        peer.Room.Cache.Add(new KeyValuePair<int, object[]>(peer.Actor, (object[])message[4]));
                    }
                    foreach (Peer to in peer.Room.Peers.Where(p => mode == 0 ? p != peer : p.Actor == (int)message[2]))
                    {
                        to.Send("ev", peer.Actor, message[4]);
                    }
                    break;
            }
        }

        private void Enter(Peer peer, GameRoom room, bool created, Hashtable props, string nick)
        {
            peer.Room = room;
            peer.Actor = ++room.LastActor;
            peer.Props = props ?? new Hashtable();
            peer.Nick = nick;
            peer.InLobby = false;
            object[] players = room.Peers.Select(p => (object)new object[] { p.Actor, p.Nick, p.Props }).ToArray();
            peer.Send("joined", created, room.Name, room.MaxPlayers, room.IsOpen, room.IsVisible, room.Props, room.LobbyKeys, peer.Actor, players);
            foreach (var cached in room.Cache)
            {
                peer.Send("ev", cached.Key, cached.Value);
            }
            foreach (Peer other in room.Peers)
            {
                other.Send("came", peer.Actor, peer.Nick, peer.Props);
            }
            room.Peers.Add(peer);
            Changed();
        }

        private void Leave(Peer peer)
        {
            GameRoom room = peer.Room;
            if (room == null)
            {
                return;
            }
            peer.Room = null;
            room.Peers.Remove(peer);
            // The leaver's cached events are always removed here; Photon does so only when the
            // room's CleanupCacheOnLeave is on, which is its default.
            room.Cache.RemoveAll(c => c.Key == peer.Actor);
            foreach (Peer other in room.Peers)
            {
                other.Send("gone", peer.Actor);
            }
            if (room.Peers.Count == 0)
            {
                _rooms.Remove(room);
            }
            Changed();
        }

        private void Others(Peer peer, params object[] message)
        {
            foreach (Peer other in peer.Room.Peers.Where(p => p != peer))
            {
                other.Send(message);
            }
        }

        /// <summary>Tells every client the app's counts, and the lobby's clients the room list.</summary>
        private void Changed()
        {
            object[] rooms = RoomList();
            foreach (Peer peer in _peers)
            {
                peer.Send("stats", _peers.Count, _rooms.Count);
                if (peer.InLobby)
                {
                    peer.Send("rooms", rooms);
                }
            }
        }

        private object[] RoomList()
        {
            return _rooms.Where(r => r.IsVisible)
                .Select(r => (object)new object[] { r.Name, r.Peers.Count, r.MaxPlayers, r.IsOpen, r.LobbyProps() }).ToArray();
        }
    }
}
