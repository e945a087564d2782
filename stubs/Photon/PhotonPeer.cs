// Stand-in for ExitGames.Client.Photon's low-level peer (PhotonPeer, IPhotonPeerListener and their codes): connects
// to the Photon stand-in server at "host:port" and reports the connection's status to its listener in Service().
using System.Collections.Generic;
using PhotonStandIn;

namespace ExitGames.Client.Photon
{
    public enum DebugLevel : byte
    {
    }

    public enum StatusCode
    {
        Connect = 1024,
        Disconnect = 1025,
        TimeoutDisconnect = 1040,
        DisconnectByServer = 1041,
        DisconnectByServerLogic = 1043
    }

    public class OperationResponse
    {
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public class EventData
    {
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class PhotonPeer
    {
        private readonly IPhotonPeerListener _listener;
        private Connection _connection;
        private string _applicationName;

        public PhotonPeer(IPhotonPeerListener listener)
        {
            _listener = listener;
        }

        public bool Connect(string serverAddress, string applicationName)
        {
            string[] hostPort = serverAddress.Split(':');
            _applicationName = applicationName;
            _connection = new Connection(hostPort[0], int.Parse(hostPort[1]));
            return true;
        }

        public void Disconnect()
        {
            _connection?.Close(true);
        }

        /// <summary>Reports what happened to the connection since the last call.</summary>
        public void Service()
        {
            while (_connection != null && _connection.Inbox.TryDequeue(out object[] message))
            {
                // Only status changes reach the listener here; the real Service also delivers
                // operation responses and events, and DebugReturn is never called.
                switch ((string)message[0])
                {
                    case "_open":
                        _connection.Send("hello", _applicationName);
                        break;
                    case "welcome":
                        _listener.OnStatusChanged(StatusCode.Connect);
                        break;
                    case "_closed":
                        _connection = null;
                        _listener.OnStatusChanged(StatusCode.Disconnect);
                        break;
                }
            }
        }
    }
}
