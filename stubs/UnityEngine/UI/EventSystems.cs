// Stand-in for UnityEngine.EventSystems: the UI base behaviour and the pointer-click message that the host's "click" command sends.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    // No input modules or raycasts: it exists so that event data can name its event system, as in Unity.
    public class EventSystem : UIBehaviour
    {
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
