using UnityEngine;

namespace ModernWarplanes
{
    /// <summary>
    /// Scene service that holds the game's sprites, for code that looks them up rather than having them set.
    /// </summary>
    public class SpritesDatabase : MonoBehaviour
    {
    }
}
