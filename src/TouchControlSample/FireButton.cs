using UnityEngine;

namespace TouchControlSample
{
    /// <summary>
    /// A hold button over its RectTransform's anchor area: pressed while a finger that began inside the area stays on
    /// the screen.
    /// </summary>
    public class FireButton : MonoBehaviour
    {
        private int _touchId = -1;
        private RectTransform _uiTransform;

        public bool IsPressed
        {
            get { return _touchId != -1; }
        }

        private void Start()
        {
            _uiTransform = SafeGetComponent.GetComponentSafe<RectTransform>(gameObject);
        }

        private void Update()
        {
            // As StickControl, the area is read from the anchors in screen space.
            Rect area = new Rect(_uiTransform.anchorMin.x * Screen.width, _uiTransform.anchorMin.y * Screen.height,
                (_uiTransform.anchorMax.x - _uiTransform.anchorMin.x) * Screen.width, (_uiTransform.anchorMax.y - _uiTransform.anchorMin.y) * Screen.height);
            bool held = false;
            foreach (var touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began && _touchId == -1 && area.Contains(touch.position))
                {
                    _touchId = touch.fingerId;
                }
                if (touch.fingerId == _touchId && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
                {
                    held = true;
                }
            }
            if (!held)
            {
                _touchId = -1;
            }
        }
    }
}
