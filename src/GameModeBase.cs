/*
 * Base game mode with empty overridable lifecycle and game-event hooks; DeleteMe removes just this
 * component, leaving its GameObject.
 */
using UnityEngine;

public class GameModeBase : MonoBehaviour
{
    protected virtual void Start()
    {
    }

    
    protected virtual void Update()
    {
    }

    protected void DeleteMe()
    {
        Destroy(this);
    }

    public virtual void OnKIllObject()
    {
    }

    public virtual void OnPlayerDestroyTarget()
    {
    }

    public virtual void OnPlayerLaunchMissile()
    {
    }
}
