// Stand-in for UnityEngine.EventSystems: UIBehaviour (base of the UI components, which all carry a
// RectTransform), event data and EventSystem. No input is routed through them; the host clicks Buttons.
namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class UIBehaviour : MonoBehaviour
    {
    }


    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public BaseInputModule currentInputModule { get; } = new BaseInputModule();
    }

    public class BaseInput : UIBehaviour { public virtual Vector2 mousePosition => Input.mousePosition; }

    // Stand-in: not a component here, only the carrier of the input that event data points to.
    public class BaseInputModule { public BaseInput input { get; } = new BaseInput(); }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }
}
