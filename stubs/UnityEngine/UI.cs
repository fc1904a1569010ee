// Stand-in for Unity's UnityEngine.UI: graphics, texts, images and the selectable controls (state and events only).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Graphic : Behaviour
{
    public Color color { get; set; } = Color.white;
}

public class Text : Graphic
{
    public string text { get; set; } = "";
    public Font font { get; set; }
    public int fontSize { get; set; } = 14;
    public FontStyle fontStyle { get; set; }
}

public class Image : Graphic
{
    public Sprite sprite { get; set; }
}

public class Selectable : Behaviour
{
    // The stand-in's explicit navigation, set by the host.
    public Selectable selectOnDown;
    public bool interactable { get; set; } = true;
    public Selectable FindSelectableOnDown() => selectOnDown;
}

public class Button : Selectable
{
    public class ButtonClickedEvent : UnityEvent { }

    public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
}

public class Toggle : Selectable
{
    public class ToggleEvent : UnityEvent<bool> { }

    bool on;
    public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

    public bool isOn
    {
        get => on;
        set
        {
            if (on == value) return;
            on = value;
            onValueChanged.Invoke(value);
        }
    }
}

public class Slider : Selectable
{
    public class SliderEvent : UnityEvent<float> { }

    float min, max = 1f, val;
    public SliderEvent onValueChanged { get; set; } = new SliderEvent();
    public float minValue { get => min; set { min = value; this.value = val; } }
    public float maxValue { get => max; set { max = value; this.value = val; } }

    public float value
    {
        get => val;
        set
        {
            float v = Mathf.Clamp(value, min, max);
            if (v == val) return;
            val = v;
            onValueChanged.Invoke(v);
        }
    }
}

public class Dropdown : Selectable
{
    public class DropdownEvent : UnityEvent<int> { }

    public class OptionData
    {
        public string text { get; set; }
    }

    int val;
    public List<OptionData> options { get; set; } = new List<OptionData>();
    public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

    public int value
    {
        get => val;
        set
        {
            // Any int is stored here, even with no options, whereas Unity clamps the value to the
            // range of the option list and keeps it unchanged when the list is empty.
            if (val == value) return;
            val = value;
            onValueChanged.Invoke(value);
        }
    }

    public void ClearOptions() => options.Clear();

    public void AddOptions(List<string> texts)
    {
        foreach (var t in texts) options.Add(new OptionData { text = t });
    }
}

public class InputField : Selectable
{
    public string text { get; set; } = "";

    public void OnPointerClick(PointerEventData eventData)
    {
        var es = EventSystem.current;
        if (es != null) es.SetSelectedGameObject(gameObject, eventData);
    }
}
