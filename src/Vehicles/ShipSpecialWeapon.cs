using UnityEngine;

namespace Vehicles
{
    /// <summary>
    /// The special weapon's charges seen on the model: each shot hides one, and a respawn shows them all again.
    /// </summary>
    public class ShipSpecialWeapon : MonoBehaviour
    {
        public GameObject[] Charges;

        private int _fired;

        public void Initialize(Ship ship)
        {
            OnRespawn();
        }

        public void OnSpecialWeaponFire(int count)
        {
            _fired = Mathf.Min(_fired + count, Charges.Length);
            Show();
        }

        public void OnRespawn()
        {
            _fired = 0;
            Show();
        }

        private void Show()
        {
            for (int i = 0; i < Charges.Length; i++)
            {
                Charges[i].SetActive(i >= _fired);
            }
        }
    }
}
