/*
 * Lists joinable Photon rooms in a scroll view, reusing a growing pool of row objects. Refreshes
 * happen on enable, every five seconds while enabled, and, in search mode, each time the search
 * text changes. Every refresh stops the previous refresh coroutine and starts a new one, so only
 * one is running. The coroutine hides every row, applies the filters, fills pooled rows in order,
 * and hides any rows left over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiFindGames : MonoBehaviour
{
    public GameObject ScrollItem;
    public RectTransform ScrollContent;

    [SerializeField]
    private Transform _filterParent;

    [SerializeField]
    private InputField _searchInput;
    [SerializeField]
    private bool _useSearch;

    /// <summary>
    /// Pool of instantiated rows; items are never destroyed, only hidden and reused on later
    /// refreshes.
    /// </summary>
    private List<GameObject> _serverWidgets = new List<GameObject>();

    private Coroutine _updateCoroutine;

    protected bool automaticleUpdate = true;

    /// <summary>
    /// Setting this refreshes the list right away, whatever value is assigned.
    /// </summary>
    public bool AudomaticleUpdate
    {
        get { return automaticleUpdate; }
        set
        {
            automaticleUpdate = value;
            UpdateServerList();
        }
    }

    private bool loading;
    public bool Loading
    {
        get { return loading; }
        set
        {
            loading = value;
        }
    }

    void Start()
    {
        OnEnable();
    }

    void OnEnable()
    {
        UpdateServerList();
        // Repeats every 5 seconds, first after 5 seconds, until OnDisable cancels it by name.
        InvokeRepeating("UpdateOneTime", 5f, 5f);

        if (_useSearch && _searchInput != null)
        {
            _searchInput.onValueChanged.AddListener((string x) =>
            {
            	UpdateServerList();
            });
        }
    }

    void UpdateOneTime()
    {
        UpdateServerList();
    }

    void OnDisable()
    {
        // Stops the running refresh and removes every listener on the search field, including any
        // added elsewhere.
        StopAllCoroutines();
        CancelInvoke("UpdateOneTime");
        if (_searchInput != null && _searchInput.onValueChanged != null)
        {
            _searchInput.onValueChanged.RemoveAllListeners();
        }
    }

    public void SetAutoUpdate(bool state = true)
    {
        AudomaticleUpdate = state;
    }

    /// <summary>
    /// Restarting the coroutine here keeps two refreshes from filling the same rows at once.
    /// </summary>
    public void UpdateServerList()
    {
        if (_updateCoroutine != null)
        {
            StopCoroutine(_updateCoroutine);
        }
        _updateCoroutine = StartCoroutine(UpdateServerListCoroutine());
    }

    /// <summary>
    /// Search mode shows the search field's parent and hides the filter panel, and the reverse when
    /// turned off. Listeners are cleared first so repeated calls don't stack refresh handlers.
    /// </summary>
    public void UseSearch(bool use)
    {
        _useSearch = use;
        _searchInput.transform.parent.gameObject.SetActive(use);
        _filterParent.gameObject.SetActive(!use);

        _searchInput.onValueChanged.RemoveAllListeners();
        if (_useSearch && _searchInput != null)
        {
            _searchInput.onValueChanged.AddListener((string x) =>
            {
                UpdateServerList();
            });
        }
        UpdateServerList();
    }

    private const int maxServers = 10;

    IEnumerator UpdateServerListCoroutine()
    {
        foreach (GameObject item in _serverWidgets)
        {
            item.gameObject.SetActive(false);
        }
        Loading = true;

        // When not connected, it waits one frame and then carries on with whatever room list is
        // available.
        if (PhotonNetwork.connectionState != ConnectionState.Connected)
        {
            yield return null;
        }

        if (PhotonNetwork.countOfRooms == 0)
        {
            Debug.Log("Room list is empty");
            Loading = false;
            yield break;
        }

        if (ScrollItem == null)
        {
            Debug.LogError("Server Item rEf is null");
            Loading = false;
            yield break;
        }

        int cur = 0;


        foreach (RoomInfo room in PhotonNetwork.GetRoomList())
        {
            if (!room.visible)
            {
                continue;
            }
            if (room.maxPlayers == 0)
            {
                continue;
            }

            // Full rooms are hidden while browsing but still listed in search mode.
            if (!_useSearch && room.playerCount >= room.maxPlayers)
            {
                continue;
            }

            // The name match uses string.Contains, which is case-sensitive; an empty search text
            // shows every room that passes the other checks.
            if (_useSearch && _searchInput != null && !string.IsNullOrEmpty(_searchInput.text) && !room.name.Contains(_searchInput.text))
            {
                continue;
            }

            GameObject current = null;
            // New rows are created only when the pool runs out; otherwise the row at position cur
            // is reused.
            if (cur >= _serverWidgets.Count)
            {
                current = Instantiate(ScrollItem.gameObject, ScrollContent.transform.position, ScrollContent.transform.rotation);
                _serverWidgets.Add(current);
            }
            else
            {
                current = _serverWidgets[cur];
            }

            // Passing false keeps the row's local layout values instead of keeping its world
            // position under the new parent.
            current.transform.SetParent(ScrollContent.transform, false);
            current.gameObject.SetActive(true);

            FindGamesServerItem server = current.GetComponentSafe<FindGamesServerItem>();
            if (server != null)
            {
                server.Reference = room;
            }

            cur++;
            // The break comes after the increment, so cur reaches 11 before it triggers and at
            // most 11 rows are shown.
            if (cur > maxServers)
            {
                break;
            }
        }

        // Rows past the last filled one stay hidden, so no stale rooms from an earlier refresh
        // remain visible.
        for (int i = cur; i < _serverWidgets.Count; i++)
        {
            _serverWidgets[i].gameObject.SetActive(false);
        }
        Loading = false;
    }
}
