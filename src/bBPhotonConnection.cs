/*
 * Keeps the game connected to Photon. While disconnected, Update retries ConnectUsingSettings
 * about once a second and tells the menu controller it is trying. Once connected, it calls
 * ConnectionCompleted a single time per connection, which notifies the menu and asks the player
 * info object to load its network profile. parametrsSended is the shared flag: it is cleared
 * whenever the connection drops, so each reconnect triggers completion again. Offline mode comes
 * from either the inspector flag or the global setting.
 */
using UnityEngine;
using System.Collections;

#region BB_PlayerInfo

public class bBPhotonConnection : MonoBehaviour
{
	public GameObject	playerInfo;
	public GameObject	mainMenuController;

    private bool[]	connectionState;

    public bool isOfflineMode;
    private float _time;

    private bool parametrsSended;

	void Awake () 
	{
        connectionState = new bool[2];

        if (isOfflineMode || GlobalSettings.Mode == GlobalMode.OFFLINE)
        {
            PhotonNetwork.offlineMode = isOfflineMode || GlobalSettings.Mode == GlobalMode.OFFLINE;
        }

        
	}
	
	void Update ()
	{
	    if (!PhotonNetwork.connected)
	    {
            parametrsSended = false;

            // Retries only from the fully disconnected state, not while an attempt is in progress;
            // _time accumulates so attempts are about one second apart.
            if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
            {
                _time += Time.deltaTime;

                if (_time > 1)
                {
                    _time = 0;

                    try
                    {
                        PhotonNetwork.ConnectUsingSettings(ServerSettimgs.PHOTON_PLAYER_SERVER);

                        if (mainMenuController != null)
                        {
                            mainMenuController.SendMessage("TryToConnect");
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log(e);
                    }
                }
            }
	    }
	    else
	    {
	        if (!parametrsSended)
	        {
	            ConnectionCompleted();
	        }
	    }
	}

    public void Connect()
    {
    }

    private IEnumerator WaitConnection()
    {
        Debug.Log("MoveToLobbyScene");
        while (PhotonNetwork.connected)
        {
            
            yield return 0;
        }

        ConnectionCompleted();

        StopCoroutine("WaitConnection");
    }

    private void OnFailedToConnectToPhoton(object parameters)
    {
        StopCoroutine("WaitConnection");
        Debug.Log("Connection Failed! SEND AGAIN");
    }

    private void OnConnectionFail()
    {
        StopCoroutine("WaitConnection");
        Debug.Log("Connection Failed! OnConnectionFail");
    }

    private void ConnectionCompleted()
    {
        parametrsSended = true;

        if (mainMenuController != null)
        {
            mainMenuController.SendMessage("ConnectionCompleted", SendMessageOptions.DontRequireReceiver);
        }

        // The receiver is looked up by name on each call, and SendMessage uses the default options
        // here, which require a receiver.
        GameObject.Find("BB_PlayerInfo").SendMessage("LoadNetworkProfile");
    }
}
#endregion
