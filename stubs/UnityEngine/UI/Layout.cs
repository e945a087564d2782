// Stand-in for UnityEngine.UI.ScrollRect and LayoutElement: scroll position and layout sizes as plain values; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        // Scrolled to the left and to the top, where fresh content starts.
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; } = 1f;
    }

    public class LayoutElement : UIBehaviour
    {
        // -1 means "not set", as in the engine.
        public float preferredWidth { get; set; } = -1f;
    }
}
