using UnityEngine;

/// <summary>
/// The instructions shown beside the player's name where he can change it.
/// </summary>
public class PlayerNameInstructions : MonoBehaviour
{
}
