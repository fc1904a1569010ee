// The start's commands: what a player's keyboard, mouse and clicks would do, one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Shell
{
    /// <summary>
    /// Also returned for any unknown command word.
    /// </summary>
    public const string HELP = "commands: type NAME TEXT | click NAME | set NAME VALUE | key KEY[+KEY] [FRAMES] | button NAME | axis NAME VALUE [FRAMES] | mouse N | frames N | wait | goto NAME | show | inspect NAME | quit";

    /// <summary>
    /// Starts the game as Unity would: the Login scene, then its first frame.
    /// </summary>
    public static void StartGame()
    {
        // The scene builder is set after Reset and before LoadScene, so loading Login builds it
        // from Scenes.
        EngineHost.Reset();
        EngineHost.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene("Login");
        // One frame runs the new scene's scripts before the first command.
        EngineHost.Frame();
    }

    /// <summary>
    /// Runs one command; returns what it prints (empty for none). Quit ends the game.
    /// </summary>
    public string Run(string line)
    {
        // Empty entries are dropped, so extra or leading spaces never change which word is which.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        // With only the command word, name is null, and Find turns that into an empty name that
        // matches no object, so Find throws.
        string name = words.Length > 1 ? words[1] : null;
        // The words after the name are joined with single spaces: "type MailField a  b" types "a
        // b".
        string rest = string.Join(' ', words.Skip(2));
        // Object names may have spaces ("Main Camera"): click, goto and inspect take the whole rest.
        string whole = string.Join(' ', words.Skip(1));
        switch (words[0])
        {
            case "type":
                Find(name).GetComponent<InputField>().text = rest;
                EngineHost.Frame();
                return "";
            case "click":
                return Click(Find(whole));
            case "set":
                return Set(Find(name), rest);
            case "key":
                return Hold(name.Split('+').Select(Input.KeyFromName).ToArray(), words.Length > 2 ? int.Parse(words[2]) : 1);
            case "button":
                // Down for one frame and up for the next, so scripts see both the press and the
                // release.
                Input.SetButton(name, true);
                EngineHost.Frame();
                Input.SetButton(name, false);
                EngineHost.Frame();
                return "";
            case "axis":
                // Unity's axis names have spaces ("Mouse X"): the numbers are the last words.
                int numbers = words.Skip(2).Reverse().TakeWhile(w => float.TryParse(w, CultureInfo.InvariantCulture, out _)).Count();
                string axis = string.Join(' ', words.Skip(1).Take(words.Length - 1 - numbers));
                Input.SetAxis(axis, float.Parse(words[words.Length - numbers], CultureInfo.InvariantCulture));
                EngineHost.Frames(numbers > 1 ? int.Parse(words[words.Length - 1]) : 1);
                // The axis goes back to 0 afterwards, so the motion does not carry on into later
                // commands.
                Input.SetAxis(axis, 0);
                return "";
            case "mouse":
                Input.SetMouseButton(int.Parse(name), true);
                EngineHost.Frame();
                Input.SetMouseButton(int.Parse(name), false);
                EngineHost.Frame();
                return "";
            case "frames":
                EngineHost.Frames(int.Parse(name));
                return "";
            case "wait":
                EngineHost.WaitIdle();
                return "";
            case "goto":
                return GoTo(Find(whole));
            case "show":
                return Show();
            case "inspect":
                return Inspect(Find(whole));
            case "quit":
                Application.Quit();
                return "";
            default:
                return HELP;
        }
    }

    static GameObject Find(string name)
    {
        // GameObject.Find sees only active objects, hence the wording of the error.
        GameObject go = GameObject.Find(name ?? "");
        if (go == null)
        {
            throw new ArgumentException("no active object " + name);
        }
        return go;
    }

    /// <summary>
    /// Like a mouse click: a control inside a closed canvas, or a disabled one, takes no click.
    /// </summary>
    static string Click(GameObject go)
    {
        // Walks from the control up to the root; a disabled Canvas anywhere on that path counts as
        // hidden.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled)
            {
                return go.name + " is not shown";
            }
        }
        Selectable selectable = go.GetComponent<Selectable>();
        if (selectable == null || !selectable.enabled || !selectable.interactable)
        {
            return go.name + " takes no click";
        }
        if (EventSystem.current != null)
        {
            // The control is selected before its handler runs, as a real click would select it.
            EventSystem.current.SetSelectedGameObject(go);
        }
        if (selectable is Button button)
        {
            button.onClick.Invoke();
        }
        else if (selectable is Toggle toggle)
        {
            // Setting isOn raises the toggle's onValueChanged with the new value; sliders,
            // dropdowns and input fields are only selected.
            toggle.isOn = !toggle.isOn;
        }
        EngineHost.Frame();
        return "";
    }

    static string Set(GameObject go, string value)
    {
        // Checked in this order: slider, toggle, dropdown, then input field; an object with none
        // of these fails at the last branch, and the loop prints the error.
        if (go.GetComponent<Slider>() != null)
        {
            // Invariant culture, so "0.5" always parses with a dot.
            go.GetComponent<Slider>().value = float.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (go.GetComponent<Toggle>() != null)
        {
            go.GetComponent<Toggle>().isOn = bool.Parse(value);
        }
        else if (go.GetComponent<Dropdown>() != null)
        {
            // The dropdown value is the option's index.
            go.GetComponent<Dropdown>().value = int.Parse(value);
        }
        else
        {
            go.GetComponent<InputField>().text = value;
        }
        EngineHost.Frame();
        return "";
    }

    static string Hold(KeyCode[] keys, int frames)
    {
        // All keys go down together and stay down for the given frames; after the release one more
        // frame runs so scripts see the keys come up.
        foreach (KeyCode key in keys)
        {
            Input.SetKey(key, true);
        }
        EngineHost.Frames(frames);
        foreach (KeyCode key in keys)
        {
            Input.SetKey(key, false);
        }
        EngineHost.Frame();
        return "";
    }

    /// <summary>
    /// Puts the player on the object's spot at its own height, as if it had walked there.
    /// </summary>
    static string GoTo(GameObject target)
    {
        Transform player = GameObject.FindWithTag("Player").transform;
        // The target's x and z, with the player's own height.
        Vector3 spot = new Vector3(target.transform.position.x, player.position.y, target.transform.position.z);
        // The last steps: first near the object, then on it, so what is seen from near comes first.
        Vector3 way = player.position - spot;
        // A player at (0, 1, 0) sent to Artifact6 at (20, 1, 0) first lands at (17.5, 1, 0), then
        // on (20, 1, 0); within 2.5 units, the first step keeps the current position.
        player.position = spot + (way.magnitude > 2.5f ? way.normalized * 2.5f : way);
        EngineHost.Frame();
        player.position = spot;
        EngineHost.Frame();
        return "";
    }

    static string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("scene: " + SceneManager.GetActiveScene().name);
        // Only enabled canvases are named; texts are listed by their own enabled flag, so a label
        // under a closed canvas still shows.
        sb.AppendLine("canvases: " + string.Join(", ", Object.FindObjectsOfType<Canvas>().Where(c => c.enabled).Select(c => c.name)));
        sb.AppendLine("cursor: " + Cursor.lockState + (Cursor.visible ? ", visible" : ", hidden") + "; ambient light: " + RenderSettings.ambientLight);
        foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.enabled))
        {
            sb.AppendLine(text.name + ": " + text.text);
        }
        // TrimEnd drops the last newline, so Program's WriteLine ends the output with exactly one.
        return sb.ToString().TrimEnd();
    }

    static string Inspect(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(go.name + " tag " + go.tag + " layer " + go.layer + " at " + go.transform.position);
        foreach (Component component in go.GetComponents<Component>())
        {
            sb.AppendLine("  " + component.GetType().Name);
            Type type = component.GetType();
            foreach (MemberInfo member in type.GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                // Members declared on Object and Component are left out, while those of other
                // bases such as Behaviour still print.
                if (member.DeclaringType == typeof(Object) || member.DeclaringType == typeof(Component))
                {
                    continue;
                }
                object value;
                try
                {
                    if (member is FieldInfo field)
                    {
                        value = field.GetValue(component);
                    }
                    else if (member is PropertyInfo property && property.GetIndexParameters().Length == 0)
                    {
                        value = property.GetValue(component);
                    }
                    else
                    {
                        continue;
                    }
                }
                catch (Exception)
                {
                    continue;
                }
                sb.AppendLine("    " + member.Name + " = " + Describe(value));
            }
        }
        return sb.ToString().TrimEnd();
    }

    static string Describe(object value)
    {
        // Arrays print element by element, recursively, so qH.ans shows four buttons in brackets.
        if (value is Array array)
        {
            return "[" + string.Join(", ", array.Cast<object>().Select(Describe)) + "]";
        }
        return value == null ? "null" : value.ToString();
    }
}
