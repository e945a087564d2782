/*
 * Settings panel that shows and toggles the Google Play sign-in state. The label is refreshed when
 * the panel is enabled and whenever GooglePlayLogin raises OnChangeState. The subscription is
 * taken in Start and dropped in OnDestroy. Back and Escape return to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiSettingsBehaviour : MainMenuUiPanelBase
{
    [SerializeField]
    private Text _googlePlayLoginButtonText;

    private MainMenuUiState _uiStateBehaviour;
    private GooglePlayLogin _googlePlayLogin;

    private void Awake()
    {
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
    }

    private void Start()
    {
        _googlePlayLogin = GooglePlayLogin.Instance;

        if (_googlePlayLogin != null)
        {
            _googlePlayLogin.OnChangeState += OnGooglePlayLoginUpdate;
        }
    }

    private void OnDestroy()
    {
        if (_googlePlayLogin != null)
        {
            _googlePlayLogin.OnChangeState -= OnGooglePlayLoginUpdate;
        }
    }

    private void OnGooglePlayLoginUpdate()
    {
        // Reads the platform Social user rather than GooglePlayLogin and localizes one of two
        // fixed keys.
        _googlePlayLoginButtonText.text = Social.localUser.authenticated ? I2.Loc.ScriptLocalization.Get("GOOGLE PLAY IS CONNECTED") : I2.Loc.ScriptLocalization.Get("GOOGLE PLAY IS DISCONNECTED");
    }

    private void Update()
    {

    }

    public override void ReturnBack()
    {
        base.ReturnBack();

        _uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.MainMenu);
    }

    public override void OnTryReturnByEscape()
    {
        base.OnTryReturnByEscape();

        ReturnBack();
    }

    private void OnEnable()
    {
        OnGooglePlayLoginUpdate();
    }

    public void GooglePlayLoginNow()
    {
        // One button serves both directions: a signed-in user disconnects, and otherwise a
        // connection is requested.
        if (Social.localUser.authenticated)
        {
            GooglePlayLogin.Instance.OnDisconnectButtonTrigered();
        }
        else
        {
            GooglePlayLogin.Instance.OnConnectButtonTrigered();
        }
    }
}
