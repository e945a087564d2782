using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The custom games screen (menu state CustomGames): a page that creates a room and a page that lists the rooms to
/// join. A locked room is joined only with its password, as entered on the list page.
/// </summary>
public class MainMenuUiCustomGames : MainMenuUiPanelBase
{
    public GameObject _createPage;
    public GameObject _findPage;
    public InputField _password;

    private MainMenuUiState _uiState;
    private MainMenuUiLoadingBoxBehaviour _loadingBox;
    private MainMenuUiMessageBox _messageBox;

    void Awake()
    {
        _uiState = FindObjectOfType<MainMenuUiState>();
        _loadingBox = FindObjectOfType<MainMenuUiLoadingBoxBehaviour>();
        _messageBox = FindObjectOfType<MainMenuUiMessageBox>();
    }

    public void ShowCreateGame()
    {
        _createPage.SetActive(true);
        _findPage.SetActive(false);
    }

    public void ShowFindGames()
    {
        _createPage.SetActive(false);
        _findPage.SetActive(true);
    }

    /// <summary>Joins the row's room; Hangar loads its level once joined.</summary>
    public void OnTryEnter(FindGamesServerItem server)
    {
        var properties = server.Reference.CustomProperties;
        string password = properties.ContainsKey("password") ? properties["password"].ToString() : "";
        if (password != "" && _password.text != password)
        {
            _messageBox.ShowMessageBox(ScriptLocalization.Get("ROOM_FAILED"), ScriptLocalization.Get("WRONG_PASSWORD"), MainMenuUiMessageBoxType.Message);
            return;
        }
        _loadingBox.StateLoading(true);
        PhotonNetwork.JoinRoom(server.Reference.name);
    }

    public override void ReturnBack()
    {
        base.ReturnBack();
        _uiState.ChangeState(MainMenuUiState.UserInterfaceState.PlayGame);
    }

    public override void OnTryReturnByEscape()
    {
        ReturnBack();
    }
}
