/*
 * Makes the Tab key move UI focus to the selectable below the current one, following each
 * control's navigation. An input field reached this way also gets a simulated click, so its caret
 * appears.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabWorkaround : MonoBehaviour
{
    EventSystem system;

    void Start()
    {
        system = EventSystem.current;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            // With nothing selected, Tab does nothing.
            if (system.currentSelectedGameObject == null)
                return;

            // The target follows the selected control's navigation settings and is null when
            // nothing lies below.
            Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();

            if (next != null)
            {
                InputField inputfield = next.GetComponent<InputField>();
                if (inputfield != null)
                    inputfield.OnPointerClick(new PointerEventData(system));  //if it's an input field, also set the text caret

                system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
            }
        }
    }
}
