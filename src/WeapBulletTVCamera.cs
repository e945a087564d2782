using UnityEngine;

/// <summary>
/// The view from a guided projectile, shown to the local player while the projectile flies: its object and the
/// camera under it are on from Initialize until Hide.
/// </summary>
public class WeapBulletTVCamera : MonoBehaviour
{
    public void Initialize()
    {
        Show(true);
    }

    public void Hide()
    {
        Show(false);
    }

    private void Show(bool state)
    {
        gameObject.SetActive(state);
        var view = GetComponentInChildren<Camera>(true);
        if (view != null)
        {
            view.enabled = state;
        }
    }
}
