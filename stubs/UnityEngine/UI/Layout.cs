// Stand-in for UnityEngine.UI.ScrollRect and LayoutElement: scroll position and layout sizes as plain values; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        // (0, 1): scrolled to the left and to the top, where fresh content starts.
        private Vector2 _normalizedPosition = new Vector2(0f, 1f);

        public Vector2 normalizedPosition
        {
            get { return _normalizedPosition; }
            set { _normalizedPosition = value; }
        }

        public float horizontalNormalizedPosition
        {
            get { return _normalizedPosition.x; }
            set { _normalizedPosition = new Vector2(value, _normalizedPosition.y); }
        }

        public float verticalNormalizedPosition
        {
            get { return _normalizedPosition.y; }
            set { _normalizedPosition = new Vector2(_normalizedPosition.x, value); }
        }
    }

    // -1 means "not set", as in the engine.
    public class LayoutElement : UIBehaviour
    {
        private float _minWidth = -1f;
        private float _minHeight = -1f;
        private float _preferredWidth = -1f;
        private float _preferredHeight = -1f;
        private float _flexibleWidth = -1f;
        private float _flexibleHeight = -1f;

        public float minWidth
        {
            get { return _minWidth; }
            set { _minWidth = value; }
        }

        public float minHeight
        {
            get { return _minHeight; }
            set { _minHeight = value; }
        }

        public float preferredWidth
        {
            get { return _preferredWidth; }
            set { _preferredWidth = value; }
        }

        public float preferredHeight
        {
            get { return _preferredHeight; }
            set { _preferredHeight = value; }
        }

        public float flexibleWidth
        {
            get { return _flexibleWidth; }
            set { _flexibleWidth = value; }
        }

        public float flexibleHeight
        {
            get { return _flexibleHeight; }
            set { _flexibleHeight = value; }
        }
    }
}
