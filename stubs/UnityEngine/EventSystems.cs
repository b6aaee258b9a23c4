// Stand-in for Unity's UnityEngine.EventSystems as the game uses it: the current EventSystem answers
// whether the pointer is over UI (it never is: a host touch is not over any UI); pointer handler
// interfaces. Not Unity's code.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        /// <summary>Always available (a scene needs none).</summary>
        public static EventSystem current { get; } = new EventSystem();

        // A host touch is never over the UI.
        public bool IsPointerOverGameObject(int pointerId) => false;
    }

    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
