// Stand-in for Unity's UnityEngine.EventSystems as the game uses it: the current EventSystem answers
// whether the pointer is over UI (Host.PointerOverUI); pointer handler interfaces. Not Unity's code.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        /// <summary>Always available (a scene needs none).</summary>
        public static EventSystem current { get; set; } = new EventSystem();

        public bool IsPointerOverGameObject(int pointerId) => Host.PointerOverUI;
    }

    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
