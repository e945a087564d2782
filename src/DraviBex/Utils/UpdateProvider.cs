using UnityEngine;

namespace DraviBex.Utils
{
    /// <summary>
    /// Scene service that gives the engine's frame updates to code that is not a component.
    /// </summary>
    public class UpdateProvider : MonoBehaviour
    {
    }
}
