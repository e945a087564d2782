using UnityEngine;

namespace Vehicles
{
    /// <summary>
    /// Where this model carries its main gun: the primary weapon under the plane is moved to GunPlace.
    /// </summary>
    public class ShipMainGun : MonoBehaviour
    {
        public Transform GunPlace;

        private Ship _ship;

        public void Initialize(Ship ship)
        {
            _ship = ship;
        }

        /// <summary>
        /// Does nothing until the ship has its vehicle, which carries the weapons.
        /// </summary>
        public void SetupBehaviour()
        {
            if (_ship.Vehicle == null)
            {
                return;
            }

            foreach (BB_Item item in _ship.Vehicle.GetComponentsInChildren<BB_Item>())
            {
                if (item._itemClass == ItemClass.PRIMARYWEAPON)
                {
                    item.transform.position = GunPlace.position;
                    item.transform.rotation = GunPlace.rotation;
                }
            }
        }
    }
}
