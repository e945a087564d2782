/*
 * Keeps one persistent ad manager that chooses among its ad campaign components and asks one of
 * them to show an ad. Awake keeps the first instance, survives scene loads and fills the campaign
 * list from components on the same object when the inspector list is empty. Unless forced, ShowAds
 * first checks the current scene against the disabled level names, then picks either a random
 * campaign or the first one that reports ready.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AdsBehaviour : MonoBehaviour
{
    public static AdsBehaviour Instance;
    [HideInInspector]
    public List<AdsCamping> Campings;

    public enum AdsCampingShowBehaviour
    {
        NextCampingAfreDisabledPrevious, 
        Randomize,
    }

    public AdsCampingShowBehaviour _adsCampingShowBehaviour;

    [Header("Level name for disable Ads")]
    public List<ObscuredString> DisabledForLevels;

    
    private void Awake()
    {
        // A second copy is destroyed and returns before touching Instance, so the first one stays
        // registered.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        DontDestroyOnLoad(gameObject);

        LoadAdsCampings();
    }

    void LoadAdsCampings()
    {
        // An inspector-filled list is kept; only an empty one is replaced by every AdsCamping on
        // this object.
        if (Campings.Count == 0)
        {
            Campings = GetComponents<AdsCamping>().ToList();
        }
    }

    public bool AnyCampingIsReady()
    {
        return GetReadyCamping() != null;
    }

    public bool CampingIsReady(AdsCamping camping)
    {
        if (camping == null)
        {
            Debug.Log("Camping isn ready, beacuse it is null");
            return false;
        }

        if (!camping.IsReady())
        {
            Debug.Log("Camping isn ready, some problems in SDK");
            return false;
        }

        return true;
    }

    private bool IsDisabled()
    {
        // Each stored name is compared with the current scene name, and one match turns ads off
        // for that scene.
        foreach (var item in DisabledForLevels)
        {
            if (item != Application.loadedLevelName)
                continue;

            Debug.Log("Disabled for this level");
            return true;
        }

        return false;
    }


    [ContextMenu("Show Ads")]
    public void ShowAds(bool nonSkipable = false, bool force = false)
    {
        if (!force && IsDisabled())
            return;

        Debug.Log("Show Ads Calling");

        switch (_adsCampingShowBehaviour)
        {
            // The random index is not checked for readiness first; if that campaign is not ready,
            // nothing is shown and no other campaign is tried.
            case AdsCampingShowBehaviour.Randomize:
                {
                    var indx = Random.Range(0, Campings.Count);
                    ShowAds(indx, nonSkipable);
                }
                break;

            default:
                {
                    // Default mode walks Campings in list order, so earlier entries take priority.
                    var camping = GetReadyCamping();

                    if (camping != null)
                    {
                        camping.ShowAds(nonSkipable);
                    }
                }
                break;
        }
    }

    public AdsCamping GetReadyCamping()
    {
        foreach (var item in Campings)
        {
            if (CampingIsReady(item))
            {
                return item;
            }
        }

        return null;
    }

    public void ShowAds(int campindId, bool nonSkipable)
    {
        var camping = Campings[campindId];

        if (!CampingIsReady(camping))
            return;

        camping.ShowAds(nonSkipable);
    }
}
