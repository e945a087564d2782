/*
 * Keeps the main menu player panel current. Each frame it reads the player's experience, derives
 * the level from it, and rewrites the name, level, rank icon and description, experience text,
 * money, gold and the level progress bar. Awake looks up the references it reads, and it takes the
 * experience currency only when a currency behaviour exists. Button handlers move the menu to
 * play, the premium shop, player statistics or the gold-for-ads offer.
 */
using System.Runtime.Remoting;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiPlayerPanelBehaviour : MainMenuUiPanelBase
{
    public Button PlayButton;
    
    public Text _playerNameText;
    public Text _levelExpirienceText;
    public Text _rankText;
    public Text _playerLevelText;
    public Text _playerMoney;
    public Text _playerGold;
    
    public Image _playerRankImage;

    public Slider _playerExpirienceSlider;
    private PlayerName _playerName;
    private CurrencyBehaviour _currencyBehaviour;
    private Currency _currency;
    private MainMenuUiMainPanelBehaviour _mainMenuUiMainPanelBehaviour;
    private MainMenuUIGetGoldFromAdsPanel _mainMenuUiGetGoldFromAdsPanel;
    private Sprite _rankSprite;
    private int _rankSpriteLevel;
    private MainMenuUiState _uiStateBehaviour;
    private BB_Customizer _customizer;

    private Sprite RankSprite
    {
        get
        {
            if (_rankSprite == null || _rankSpriteLevel != GetLevel())
            {
                var playerInfo = BB_PlayerInfo.instance;
                // Level is clamped to at least 1 before the icon lookup. The sprite is cached for
                // its level and looked up again after a level change.
                _rankSpriteLevel = GetLevel();
                _rankSprite = playerInfo.GetRankIconSprite(Mathf.Clamp(GetLevel(), 1, int.MaxValue));
            }
            return _rankSprite;
        }
    }

    private void Awake()
    {
        _playerName = FindObjectOfType<PlayerName>();
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
        _currencyBehaviour = FindObjectOfType<CurrencyBehaviour>();
        _customizer = FindObjectOfType<BB_Customizer>();
        _mainMenuUiMainPanelBehaviour = FindObjectOfType<MainMenuUiMainPanelBehaviour>();
        _mainMenuUiGetGoldFromAdsPanel = FindObjectOfType<MainMenuUIGetGoldFromAdsPanel>();

        if(_currencyBehaviour != null)
            _currency = _currencyBehaviour.GetCurency(CurrencyType.Exp);
    }

    /// <summary>
    /// The level is not stored. It is recomputed from the current experience on every call, so it
    /// follows experience changes within the same frame.
    /// </summary>
    private int GetLevel()
    {
        return BB_PlayerInfo.instance.RecalculateLevel(_currency.Value);
    }

    private void Update()
    {
       
         var player = BB_PlayerInfo.instance;
        // Until player info exists nothing is refreshed, and the panel keeps whatever texts it
        // already shows.
        if (player == null) return;
        
        var currency = _currency.Value;
        var level = GetLevel();
         _playerNameText.text = _playerName.Name;
        _playerLevelText.text = level.ToString();
        _playerRankImage.sprite = RankSprite;
         // Shows total experience against the amount player info gives for the next level, e.g.
         // "150 / 200" when that amount is 200.
         _levelExpirienceText.text = currency + " / " + player.GetRankExpirincesNeed(level + 1);
         _rankText.text = ScriptLocalization.Get(player.GetRankDesc(level));
         // Money and gold are fetched from the currency behaviour on every frame, while experience
         // comes from the reference cached in Awake.
         _playerMoney.text = _currencyBehaviour.GetCurency(CurrencyType.Money).Value.ToString();
         _playerGold.text = _currencyBehaviour.GetCurency(CurrencyType.Gold).Value.ToString();

         // Slider fills with the fraction of the current level done: (exp - start) / (next -
         // start), e.g. exp 150, start 100, next 200 gives 0.5. The next level index is clamped to
         // the max rank, where next equals start; there the divisor is kept at 1 and the bar is full.
         _playerExpirienceSlider.value = 1f / Mathf.Max(1, player.GetRankExpiriences(Mathf.Clamp(level + 1, level, player.GetRankExpiriencesMax())) - player.GetRankExpiriences(level)) * (currency - (float)player.GetRankExpiriences(level)); //exrpiriences in one level

    }
    
    public void PlayGame()
    {
        // The game starts only when the customizer's inventory check passes; otherwise the click
        // has no effect here.
        if (!_customizer.CheckPlayerInventory())
        {
            return;
        }
        
        _uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.PlayGame, true);
    }

    public void GotoPremiumMenu()
    {
        // The same "From_menu_click" tag is stored in AnalyticsHelpers and sent with the session
        // number before the premium menu opens.
        AnalyticsHelpers.LastTransferToPremiumShop = "From_menu_click";
        Analytic.PremiumShopClick("From_menu_click", AnalyticsHelpers.SessionNumber.ToString());
        _uiStateBehaviour.ChangeState(MainMenuUiState.UserInterfaceState.PremiumMenu, true);
    }

    public void OpenPlayerStatistic()
    {
        _mainMenuUiMainPanelBehaviour.OpenPlayerStatistics();
    }

    public void GetGoldFromAdsPanel()
    {
        _mainMenuUiGetGoldFromAdsPanel.GetGoldFreeTest();
    }
}
