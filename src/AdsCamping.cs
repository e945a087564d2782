/*
 * Base ad campaign whose subclasses override Start, ShowAds and IsReady; on its own it never
 * reports ready.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class AdsCamping : MonoBehaviour
{
 
    protected virtual void Start()
    {
  
    }

    public virtual void ShowAds(bool nonSkipable)
    {

    }

    public virtual bool IsReady()
    {
        return false;
    }
}
