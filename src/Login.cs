/*
 * Wraps a Photon peer listener behind a MonoBehaviour that builds it at start, services it each
 * frame while isConnected is set, disconnects it on quit and shows its status text in an
 * immediate-mode GUI label. PhotonServer turns peer status callbacks into that status string. Its
 * peer exists only after Init, so Init must run before Update or Desconnect call into it.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class Login : MonoBehaviour
{
    private PhotonServer _photonServer;

    private bool isConnected;

	// Use this for initialization
	void Start ()
    {
        // Keeps Update, and with it peer servicing, running while the window is unfocused.
        Application.runInBackground = true;
        _photonServer = new PhotonServer();

    }
	
	// Update is called once per frame
	void Update ()
    {
        // Exceptions from servicing are logged and not rethrown, so one bad frame does not stop
        // later frames.
        try
        {
            if (isConnected)
            {
                _photonServer.Update();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
	}

    void OnApplicationQuit()
    {
        try
        {
            _photonServer.Desconnect();
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(5f, 5f, 200f, 20f), "Connect"))
        {
            Debug.LogError("Commented due to photon migration");
        }

        GUI.Label(new Rect(5f, 30f, 100f, 20f), _photonServer.Status);
    }
}

public class PhotonServer : IPhotonPeerListener
{
    private PhotonPeer _peer;

    public string Status
    {
        get; set;
    }

    public PhotonServer()
    {
        this.Status = "Disconncted";
    }

    public void DebugReturn(DebugLevel level, string message)
    {
        
    }

    public void OnEvent(EventData eventData)
    {
        
    }

    public void OnOperationResponse(OperationResponse operationResponse)
    {
      
    }

    public void OnStatusChanged(StatusCode statusCode)
    {
        // Every disconnect-type code reports to analytics before resetting the label; codes not
        // listed fall into default.
        switch (statusCode)
        {
            case StatusCode.Connect:
                this.Status = "Connected";
                break;

            case StatusCode.Disconnect:
            case StatusCode.TimeoutDisconnect:
            case StatusCode.DisconnectByServer:
            case StatusCode.DisconnectByServerLogic:
                AnalyticsHelpers.Disconnect();
                this.Status = "Disconncted";
                break;
            default:
                this.Status = "Shit";
                break;

        }


    }

    public void Init(PhotonPeer peer, string serverAdress, string aplicationName)
    {
        _peer = peer;

        _peer.Connect(serverAdress, aplicationName);

    }

    public void Desconnect()
    {
        _peer.Disconnect();
    }
    public void Update()
    {
        // Service sends outgoing data and dispatches queued incoming callbacks, so OnStatusChanged
        // fires from inside this call.
        _peer.Service();
    }
}
