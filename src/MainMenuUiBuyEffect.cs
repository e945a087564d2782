/*
 * Plays the purchase animation with an item's name and icon, then deactivates its own game object
 * after one second, so it must be active again before StartEffect can start its coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenuUiBuyEffect : MonoBehaviour 
{
    public Animator _animator;
    public Text _itemName;
    public Image _icon;

    public void StartEffect(BB_Item item)
    {
        _itemName.text = item.GetDisplayName();
        _icon.gameObject.SetActive(true);
        _icon.sprite = item.GetIcon();

        _animator.SetTrigger("BuyEffect");
        StartCoroutine(Effect());
    }

    public void StartEffect(string name,Sprite icon)
    {
        _itemName.text = name;

        // A null icon hides the image and leaves the previous sprite in place.
        _icon.gameObject.SetActive(icon != null);

        if (icon != null)
        _icon.sprite = icon;

        _animator.SetTrigger("BuyEffect");
        StartCoroutine(Effect());
    }

    IEnumerator Effect()
    {
        yield return new WaitForSeconds(1f);

        gameObject.SetActive(false);
    }
}
