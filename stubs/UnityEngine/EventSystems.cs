// Stand-in for Unity's UnityEngine.EventSystems: the current event system, its selection, event data.
using System.Linq;

namespace UnityEngine.EventSystems;

public class EventSystem : Behaviour
{
    public static EventSystem current => FindObjectsOfType<EventSystem>().FirstOrDefault(es => es.enabled);

    public GameObject currentSelectedGameObject { get; private set; }
    /// <summary>
    /// Only stores the object; Unity also sends deselect and select events.
    /// </summary>
    public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) => currentSelectedGameObject = selected;
}

public class BaseEventData
{
    public BaseEventData(EventSystem eventSystem) { }
}

public class PointerEventData : BaseEventData
{
    public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
}
