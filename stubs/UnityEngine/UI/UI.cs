// Stands in for the Unity engine's UI: buttons, sliders and images hold their state; nothing is drawn.
namespace UnityEngine.UI
{
    /// <summary>The host clicks a button by invoking its onClick.</summary>
    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
        public float value;
        public RectTransform handleRect;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Image : MonoBehaviour
    {
    }
}
