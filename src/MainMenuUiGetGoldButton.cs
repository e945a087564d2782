/*
 * Updates the get-gold button every frame from the ads panel. With no cooldown it shows a
 * localized label and an enabled button. During a cooldown it shows the seconds left, disables the
 * button and hides the currency icon. A button that is still non-interactable from the cooldown
 * marks the frame the cooldown ends, and OnReloaded then fires the effect trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class MainMenuUiGetGoldButton : MonoBehaviour
{
    public Image CurrencyIcon;
    public Button Button;
    public Text Text;
    private string _defaultText;
    private MainMenuUIGetGoldFromAdsPanel _adsControler;
    public Animator _effectAnimator;

    void Start()
    {
        _adsControler = FindObjectOfType<MainMenuUIGetGoldFromAdsPanel>();
    }

    void Update ()
    {
        string text = ScriptLocalization.Get("GET GOLD");
        bool isTimer = _adsControler.IsTimer();
        if (isTimer)
        {
            text = _adsControler.GetDelayTime().ToString();
        }
        Text.text = text;

        if (!isTimer && !Button.interactable)
        { 
            OnReloaded();
        }
        
        Button.interactable = !isTimer;
        if (CurrencyIcon != null)
        {
            CurrencyIcon.gameObject.SetActive(!isTimer);
        }
    }

    void OnReloaded()
    {
        if (_effectAnimator != null)
        {
            _effectAnimator.SetTrigger("Effect");
        }
    }

    public void TryPlay()
    {
        if (_adsControler != null)
        {
            _adsControler.GetGold();
        }
    }
}
