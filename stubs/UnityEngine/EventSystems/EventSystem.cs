// Stand-in for UnityEngine.EventSystems (EventSystem, PointerEventData, pointer and drag handlers): plain, for running the game's scripts without Unity.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem _default;
        private static EventSystem _current;

        // [host API] whether the pointer is over a UI object, as the host says.
        public static bool PointerOverUI { get; set; }

        public static EventSystem current
        {
            get { return _current != null ? _current : _default ?? (_default = new EventSystem()); }
            set { _current = value; }
        }

        public bool IsPointerOverGameObject() { return PointerOverUI; }

        protected virtual void Awake() { _current = this; }
    }
}
