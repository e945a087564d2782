using UnityEngine;

namespace DraviBex.Utils
{
    /// <summary>
    /// Scene service of frame updates; nothing asks it for one, so the container only holds the one instance.
    /// </summary>
    public class UpdateProvider : MonoBehaviour
    {
    }
}
