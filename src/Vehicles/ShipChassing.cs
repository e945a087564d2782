using UnityEngine;

namespace Vehicles
{
    /// <summary>
    /// The plane's landing gear: its wheels show while it is down, and the model's animator hears of it.
    /// </summary>
    public class ShipChassing : MonoBehaviour
    {
        public GameObject[] Gears;

        [SerializeField]
        private bool _chassing = true;

        private Animator _animator;

        public bool Chassing
        {
            get { return _chassing; }
            set
            {
                _chassing = value;
                Apply();
            }
        }

        public void Initialize(Ship ship)
        {
            _animator = SafeGetComponent.GetComponentSafe<Animator>(ship.AnimationRoot);
            Apply();
        }

        private void Apply()
        {
            foreach (GameObject gear in Gears)
            {
                gear.SetActive(_chassing);
            }

            if (_animator != null)
            {
                _animator.SetBool("Chassing", _chassing);
            }
        }
    }
}
