using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects ad partnerships from its active children and reports whether any of them can show an ad
/// right now.
/// </summary>
public class AdsMediationBehaviour : MonoBehaviour
{
    [Header("All Ads parnerships")]
    public List<UnityAdsPartnership> _adsPartnerships;


    private void Awake()
    {
        if (_adsPartnerships == null)
        {
            _adsPartnerships = new List<UnityAdsPartnership>();
        }

        // Adds the component of each active direct child after any inspector entries, so inactive
        // children are left out.
        foreach (Transform item in transform)
        {
            if (item.gameObject.activeSelf)
            {
                _adsPartnerships.Add(item.GetComponentSafe<UnityAdsPartnership>());
            }
        }
    }

    /// <summary>
    /// Проверяет все рекламные партнерки,
    /// Если одна из них готова, значит предоставить можно
    /// </summary>
    public bool CanStartAds()
    {
        foreach (var item in _adsPartnerships)
        {
            // Null entries are skipped; a partnership counts only when it is initialized, ready,
            // active and enabled.
            if (item == null)
                continue;

            if (!item.IsInitialized())
                continue;

            if (!item.IsReady())
                continue;

            if (!item.isActiveAndEnabled)
                continue;

            return true;
        }

        return false;
    }
}
