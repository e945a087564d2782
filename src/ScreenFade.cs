using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen cover that hides a change of screen: FadeOut shows it at once and lets it fade away, so the new
/// screen appears from under it. Without a ScreenFade in the scene nothing is covered.
/// </summary>
public class ScreenFade : MonoBehaviour
{
    public Image _cover;

    private static ScreenFade _instance;
    private float _speed;

    private void Awake()
    {
        _instance = this;
        _cover.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    /// <summary>
    /// speed: the share of the cover's opacity lost per second (1 fades it away in one second).
    /// </summary>
    public static void FadeOut(float speed)
    {
        if (_instance == null)
        {
            return;
        }
        _instance._speed = speed;
        _instance.SetAlpha(1f);
        _instance._cover.gameObject.SetActive(true);
    }

    private void Update()
    {
        if (!_cover.gameObject.activeSelf)
        {
            return;
        }
        var alpha = _cover.color.a - _speed * Time.unscaledDeltaTime;
        SetAlpha(alpha);
        if (alpha <= 0f)
        {
            _cover.gameObject.SetActive(false);
        }
    }

    private void SetAlpha(float alpha)
    {
        var color = _cover.color;
        color.a = Mathf.Max(alpha, 0f);
        _cover.color = color;
    }
}
