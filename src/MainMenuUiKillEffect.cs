/*
 * Shows a kill notice: it sets the header, triggers the animation and hides the object two seconds
 * later, restarting that delay on each call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenuUiKillEffect : MonoBehaviour
{
	public Animator _animator;
	public Text _itemName;

    public void StartEffect(string header)
    {
        _itemName.text = header;
        _animator.SetTrigger("KillEffect");
        StopAllCoroutines();
        // Coroutines can't start on an inactive object, so no hide timer is started then.
        if (gameObject != null && gameObject.activeInHierarchy == true)
        {
            StartCoroutine(Effect());
        }
    }

    private IEnumerator Effect()
    {
        yield return new WaitForSeconds(2.0f);
        gameObject.SetActive(false);
    }
}
