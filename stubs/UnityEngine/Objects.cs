// Stand-in for Unity's UnityEngine objects: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;
    string objName;

    public string name
    {
        get => this is Component c ? c.gameObject.name : objName;
        set
        {
            if (this is Component c) c.gameObject.name = value;
            else objName = value;
        }
    }

    // Unity's "fake null": a destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b)
    {
        bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
    public override string ToString() => name;

    /// <summary>
    /// The delay t is ignored and a component leaves its object at once, whereas Unity waits t
    /// seconds and then destroys the object only at the end of the current frame.
    /// </summary>
    public static void Destroy(Object obj, float t = 0f)
    {
        if (obj is GameObject go) EngineHost.DestroyObject(go);
        else if (obj is Component c && !c.destroyed)
        {
            // A Transform is removed like any other component here, while Unity refuses to destroy
            // a Transform and logs an error.
            c.destroyed = true;
            c.gameObject.comps.Remove(c);
        }
        else if (!(obj is null)) obj.destroyed = true;
    }

    public static void DontDestroyOnLoad(Object obj)
    {
        var go = obj is Component c ? c.gameObject : obj as GameObject;
        if (go != null) go.transform.root.gameObject.keep = true;
    }

    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

    public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

    // The result's runtime type is type[], so scripts can cast it with "as X[]".
    public static Object[] FindObjectsOfType(Type type)
    {
        var found = EngineHost.Active<Component>().FindAll(type.IsInstanceOfType).ToArray();
        var arr = (Object[])Array.CreateInstance(type, found.Length);
        Array.Copy(found, arr, found.Length);
        return arr;
    }
}

public class GameObject : Object
{
    internal readonly List<Component> comps = new();
    internal bool keep;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, Type.EmptyTypes) { }

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
        Attach(transform);
        EngineHost.objects.Add(this);
        foreach (var t in components)
            if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
    }

    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public Transform transform { get; }

    /// <summary>
    /// Turning an object off runs nothing in this stub, whereas Unity sends OnDisable to its
    /// enabled scripts and those of its children.
    /// </summary>
    public void SetActive(bool value)
    {
        if (activeSelf == value) return;
        activeSelf = value;
        if (value) EngineHost.AwakeTree(this);
    }

    void Attach(Component c)
    {
        c.gameObject = this;
        c.serial = EngineHost.serial++;
        comps.Add(c);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type)) return transform;
        var c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        EngineHost.TryAwake(c);
        return c;
    }

    public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);
    public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var list = new List<T>();
        Collect(this, list, includeInactive);
        return list.ToArray();
    }

    static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
    {
        if (!includeInactive && !go.activeInHierarchy) return;
        foreach (var c in go.comps)
            if (c is T t) list.Add(t);
        foreach (var child in go.transform.children) Collect(child.gameObject, list, includeInactive);
    }

    /// <summary>
    /// The name must match exactly, while Unity treats a name containing '/' as a path through the
    /// hierarchy.
    /// </summary>
    public static GameObject Find(string name) => EngineHost.objects.Find(go => go.activeInHierarchy && go.name == name);
    public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

    public static GameObject[] FindGameObjectsWithTag(string tag) =>
        EngineHost.objects.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray();
}

public class Component : Object
{
    internal long serial;
    internal bool awoken, started;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public Component GetComponent(Type type) => gameObject.GetComponent(type);
    public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Behaviour : Component
{
    /// <summary>
    /// Setting this only stores the flag, whereas Unity calls OnEnable or OnDisable on the script
    /// when the value changes.
    /// </summary>
    public bool enabled { get; set; } = true;
    public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var co = new Coroutine { owner = this, routine = routine };
        EngineHost.coroutines.Add(co);
        EngineHost.Step(co);
        return co;
    }

    public void StopAllCoroutines()
    {
        foreach (var co in EngineHost.coroutines)
            if (co.owner == this) co.done = true;
        EngineHost.coroutines.RemoveAll(co => co.done);
    }

    public void Invoke(string methodName, float time)
    {
        var m = EngineHost.FindMethod(GetType(), methodName, null);
        if (m == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
        else EngineHost.invokes.Add(new EngineHost.Invocation(this, m, Time.time + time));
    }

    public void CancelInvoke() => EngineHost.invokes.RemoveAll(i => i.owner == this);
    public bool IsInvoking(string methodName) => EngineHost.invokes.Exists(i => i.owner == this && i.method.Name == methodName);
}

public class Transform : Component
{
    Transform parentT;
    internal readonly List<Transform> children = new();

    public Vector3 localPosition { get; set; }
    public Quaternion localRotation { get; set; } = Quaternion.identity;
    public Transform parent { get => parentT; set => SetParent(value); }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    internal Transform root => parentT == null ? this : parentT.root;

    // Keeps the world position and rotation, as Unity's SetParent does by default.
    public void SetParent(Transform p)
    {
        Vector3 pos = position;
        Quaternion rot = rotation;
        parentT?.children.Remove(this);
        parentT = p;
        p?.children.Add(this);
        position = pos;
        rotation = rot;
    }

    /// <summary>
    /// Only direct children are matched by exact name here, whereas Unity also accepts a
    /// '/'-separated path to reach deeper descendants.
    /// </summary>
    public Transform Find(string childName) => children.Find(c => c.name == childName);

    public Vector3 position
    {
        get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
        set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
    }

    public Quaternion rotation
    {
        get => parentT == null ? localRotation : parentT.rotation * localRotation;
        set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
    }

    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;
    public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
    public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
    public void Translate(Vector3 v) => position += rotation * v;
    public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
    public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);
    public Vector3 TransformDirection(Vector3 d) => rotation * d;
    public void LookAt(Transform target) => LookAt(target.position);

    public void LookAt(Vector3 target)
    {
        var d = target - position;
        if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d);
    }
}

public class RectTransform : Transform
{
    public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
    public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
}

public class YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal object wait;
    internal float waitStart;
    internal int waitFrame;
    internal bool done;
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class AsyncOperation : YieldInstruction
{
    Action<AsyncOperation> handlers;
    public bool isDone { get; private set; }
    public float progress { get; private set; }

    // A handler added after completion runs at once.
    public event Action<AsyncOperation> completed
    {
        add
        {
            if (isDone) value?.Invoke(this);
            else handlers += value;
        }
        remove => handlers -= value;
    }

    internal void Finish()
    {
        isDone = true;
        progress = 1f;
        var h = handlers;
        handlers = null;
        h?.Invoke(this);
    }
}

public sealed class SerializeField : Attribute { }

public sealed class HideInInspector : Attribute { }

public sealed class TextAreaAttribute : Attribute
{
    public TextAreaAttribute(int minLines, int maxLines) { }
}
