using UnityEngine;

namespace Vehicles
{
    /// <summary>
    /// A pylon of the plane: its transform is a point under the wings where a missile hangs.
    /// </summary>
    public class ShipPilos : MonoBehaviour
    {
    }
}
