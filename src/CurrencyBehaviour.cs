using UnityEngine;

/// <summary>
/// The player's currencies; the one in the loaded scene is reachable as instance.
/// </summary>
public class CurrencyBehaviour : MonoBehaviour
{
    public static CurrencyBehaviour instance { get; private set; }

    private void Awake()
    {
        instance = this;
    }
}
