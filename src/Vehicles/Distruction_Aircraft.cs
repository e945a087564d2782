using UnityEngine;

namespace Vehicles
{
    /// <summary>
    /// The model's damage: its damage stages (smoke, fire, torn parts) show one after another as damage grows, and an
    /// explosion swaps the whole model for its wreck.
    /// </summary>
    public class Distruction_Aircraft : MonoBehaviour
    {
        public GameObject[] DamageStages;
        public GameObject Model;
        public GameObject Wreck;

        /// <summary>
        /// dmg is the share of health lost, 0 to 1: of n stages, stage i shows from (i + 1) / (n + 1).
        /// </summary>
        public void SetDistruction(float dmg, bool explode)
        {
            for (int i = 0; i < DamageStages.Length; i++)
            {
                DamageStages[i].SetActive(dmg >= (i + 1f) / (DamageStages.Length + 1));
            }

            Model.SetActive(!explode);
            Wreck.SetActive(explode);
        }
    }
}
