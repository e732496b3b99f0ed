// Stands in for the Unity engine's UI event system: the host clicks an object by calling its
// handlers with a new PointerEventData.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
