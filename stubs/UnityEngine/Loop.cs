// Stand-in for Unity's player loop: frame loop (EngineHost, host-facing), Time, Input, Cursor, Debug, Application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace UnityEngine;

public static class EngineHost
{
    internal sealed record Invocation(MonoBehaviour owner, MethodInfo method, float due);

    // Await continuations and async void exceptions are posted here and run on the frame loop.
    sealed class FrameContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state)
        {
            lock (gate)
            {
                posts.Enqueue((d, state));
            }
        }

        /// <summary>
        /// Runs the callback at once on the calling thread, whereas Unity's context does that only
        /// on the main thread and otherwise queues the callback and waits for it.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override SynchronizationContext CreateCopy() => this;
    }

    static readonly object gate = new();
    static readonly FrameContext context = new();
    static readonly Queue<(SendOrPostCallback, object)> posts = new();
    static readonly List<Action> finished = new();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new();
    static int inFlight, generation;
    static bool inFrame, loading;
    static string pendingScene;
    static readonly List<Component> deferred = new();
    internal static readonly List<GameObject> objects = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static readonly List<Invocation> invokes = new();
    internal static long serial;
    internal static string sceneName = "";

    public static Action<string> SceneBuilder { get; set; }
    public static bool QuitRequested { get; internal set; }
    public static IEnumerable<GameObject> Objects => objects.ToArray();

    public static int Pending
    {
        get
        {
            // A loaded scene counts until each of its components has had its Start.
            int n = pendingScene != null ? 1 : 0;
            n += Behaviours(false).FindAll(Live).Count;
            lock (gate) n += inFlight + finished.Count + posts.Count;
            n += invokes.Count;
            foreach (var co in coroutines)
                if (!co.done && (co.wait is WaitForSeconds || co.wait is AsyncOperation)) n++;
            return n;
        }
    }

    public static void Frames(int n)
    {
        while (n-- > 0) Frame();
    }

    public static int WaitIdle(int maxFrames = 3000)
    {
        int n = 0;
        do
        {
            Frame();
            n++;
            if (inFlight > 0) Thread.Sleep(2);
        }
        while (Pending > 0 && n < maxFrames);
        return n;
    }

    public static void Frame()
    {
        SynchronizationContext.SetSynchronizationContext(context);
        inFrame = true;
        try
        {
            Action[] done;
            int count;
            lock (gate)
            {
                done = finished.ToArray();
                finished.Clear();
                count = posts.Count;
            }
            foreach (var a in done) Guard(a);
            for (int i = 0; i < count; i++)
            {
                (SendOrPostCallback d, object s) p;
                lock (gate)
                {
                    if (posts.Count == 0) break;
                    p = posts.Dequeue();
                }
                Guard(() => p.d(p.s));
            }

            Time.frameCount++;
            // Every frame advances time by a fixed 0.02 seconds and runs FixedUpdate exactly once,
            // while Unity measures real frame time and runs FixedUpdate zero or more times per
            // frame.
            Time.deltaTime = Time.fixedDeltaTime = 0.02f;
            Time.time += 0.02f;
            Time.timeSinceLevelLoad += 0.02f;

            foreach (var mb in Behaviours(false))
            {
                if (Live(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            Send("FixedUpdate");
            Physics.Step();
            Send("Update");

            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) invokes.Remove(inv);
                else if (Time.time >= inv.due && invokes.Remove(inv)) Call(inv.owner, inv.method, null);
            }

            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (Time.frameCount > co.waitFrame && Ready(co)) Step(co);
            }
            coroutines.RemoveAll(co => co.done);

            Send("LateUpdate");

            if (pendingScene != null)
            {
                var s = pendingScene;
                pendingScene = null;
                Load(s);
            }
            Input.Snapshot();
        }
        finally
        {
            inFrame = false;
        }
    }

    public static void Reset()
    {
        foreach (var go in objects.ToArray()) DestroyObject(go);
        objects.Clear();
        coroutines.Clear();
        invokes.Clear();
        deferred.Clear();
        lock (gate)
        {
            posts.Clear();
            finished.Clear();
            inFlight = 0;
            generation++;
        }
        pendingScene = null;
        loading = false;
        sceneName = "";
        QuitRequested = false;
        Time.frameCount = 0;
        Time.deltaTime = Time.fixedDeltaTime = Time.time = Time.timeSinceLevelLoad = 0f;
        Input.ResetInputAxes();
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        AudioListener.volume = 1f;
        RenderSettings.ambientLight = RenderSettings.defaultAmbient;
        Physics.Reset();
    }

    // A snapshot of the components of type T on active objects, in creation order.
    internal static List<T> Active<T>()
    {
        var list = new List<T>();
        foreach (var go in objects.ToArray())
            if (go.activeInHierarchy)
                foreach (var c in go.comps)
                    if (c is T t) list.Add(t);
        return list;
    }

    static List<MonoBehaviour> Behaviours(bool started) => Active<MonoBehaviour>().FindAll(mb => mb.started == started);

    static void Send(string message)
    {
        foreach (var mb in Behaviours(true)) Send(mb, message);
    }

    static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

    static bool Ready(Coroutine co) => co.wait switch
    {
        WaitForSeconds w => Time.time >= co.waitStart + w.seconds,
        AsyncOperation op => op.isDone,
        Coroutine c => c.done,
        _ => true
    };

    internal static void Step(Coroutine co)
    {
        try
        {
            if (co.routine.MoveNext())
            {
                co.wait = co.routine.Current;
                co.waitStart = Time.time;
                co.waitFrame = Time.frameCount;
                return;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        co.done = true;
        // Coroutines waiting on this one resume at once.
        foreach (var w in coroutines.FindAll(w => w.wait == co && !w.done)) Step(w);
    }

    static void Guard(Action a)
    {
        try
        {
            a();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    // Finds a method by name on the type or a base type, any visibility; cached per type.
    internal static MethodInfo FindMethod(Type type, string name, Type arg)
    {
        lock (methods)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            var args = arg == null ? Type.EmptyTypes : new[] { arg };
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && m == null; t = t.BaseType) m = t.GetMethod(name, flags, null, args, null);
            return methods[(type, name)] = m;
        }
    }

    static void Call(object target, MethodInfo m, object[] args) =>
        Guard(() => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null));

    internal static void Send(MonoBehaviour mb, string message, Type argType = null, object arg = null)
    {
        if (!Live(mb)) return;
        var m = FindMethod(mb.GetType(), message, argType);
        if (m != null) Call(mb, m, argType == null ? null : new[] { arg });
    }

    // Awake runs when a component is added to an active object, or at first activation;
    // while a scene is built it waits until the builder returns.
    internal static void TryAwake(Component c)
    {
        if (c.awoken || c.destroyed || !c.gameObject.activeInHierarchy) return;
        if (loading)
        {
            if (!deferred.Contains(c)) deferred.Add(c);
            return;
        }
        c.awoken = true;
        var m = c is MonoBehaviour ? FindMethod(c.GetType(), "Awake", null) : null;
        if (m != null) Call(c, m, null);
    }

    internal static void AwakeTree(GameObject go)
    {
        foreach (var c in go.comps.ToArray()) TryAwake(c);
        foreach (var t in go.transform.children.ToArray()) AwakeTree(t.gameObject);
    }

    internal static void DestroyObject(GameObject go)
    {
        if (go.destroyed) return;
        foreach (var t in go.transform.children.ToArray()) DestroyObject(t.gameObject);
        go.transform.parent?.children.Remove(go.transform);
        foreach (var c in go.comps) c.destroyed = true;
        go.destroyed = true;
        objects.Remove(go);
    }

    internal static void LoadScene(string name)
    {
        if (inFrame) pendingScene = name;
        else Load(name);
    }

    static void Load(string name)
    {
        foreach (var go in objects.ToArray())
            if (go.transform.parent == null && !go.keep) DestroyObject(go);
        sceneName = name;
        Time.timeSinceLevelLoad = 0f;
        SynchronizationContext.SetSynchronizationContext(context);
        loading = true;
        try
        {
            SceneBuilder?.Invoke(name);
        }
        finally
        {
            loading = false;
            var list = deferred.ToArray();
            deferred.Clear();
            Array.Sort(list, (a, b) => a.serial.CompareTo(b.serial));
            foreach (var c in list) TryAwake(c);
        }
    }

    // Web requests: counted while in flight, delivered on the frame loop.
    internal static int BeginRequest()
    {
        lock (gate)
        {
            inFlight++;
            return generation;
        }
    }

    internal static void EndRequest(int gen, Action deliver)
    {
        lock (gate)
        {
            if (gen != generation) return;
            inFlight--;
            finished.Add(deliver);
        }
    }
}

public static class Time
{
    public static float deltaTime { get; internal set; }
    public static float fixedDeltaTime { get; internal set; }
    public static float time { get; internal set; }
    public static float timeSinceLevelLoad { get; internal set; }
    public static int frameCount { get; internal set; }
}

public enum KeyCode
{
    None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    Space, Return, KeypadEnter, Tab, Escape, Backspace, LeftShift, RightShift, LeftControl, RightControl,
    LeftAlt, RightAlt, UpArrow, DownArrow, LeftArrow, RightArrow,
    F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Mouse0, Mouse1, Mouse2
}

public static class Input
{
    static HashSet<KeyCode> held = new(), prev = new();
    static HashSet<string> buttons = new(), prevButtons = new();
    static readonly Dictionary<string, float> axes = new();

    /// <summary>
    /// No device is read: keys, axes and buttons change only through these setters, which Unity
    /// lacks.
    /// </summary>
    public static void SetKey(KeyCode k, bool isHeld) => Hold(held, k, isHeld);
    public static void SetAxis(string name, float v) => axes[name] = v;
    public static void SetButton(string name, bool isHeld) => Hold(buttons, name, isHeld);
    public static void SetMouseButton(int n, bool isHeld) => SetKey(KeyCode.Mouse0 + n, isHeld);

    static void Hold<T>(HashSet<T> set, T item, bool isHeld)
    {
        if (isHeld) set.Add(item);
        else set.Remove(item);
    }

    public static KeyCode KeyFromName(string name)
    {
        var s = (name ?? "").Trim().ToLowerInvariant();
        if (s.Length == 1 && char.IsDigit(s[0])) return KeyCode.Alpha0 + (s[0] - '0');
        switch (s)
        {
            case "enter": return KeyCode.KeypadEnter;
            case "left shift": return KeyCode.LeftShift;
            case "right shift": return KeyCode.RightShift;
            case "left ctrl": return KeyCode.LeftControl;
            case "right ctrl": return KeyCode.RightControl;
            case "left alt": return KeyCode.LeftAlt;
            case "up": return KeyCode.UpArrow;
            case "down": return KeyCode.DownArrow;
            case "left": return KeyCode.LeftArrow;
            case "right": return KeyCode.RightArrow;
        }
        if (s.Length > 0 && char.IsLetter(s[0]) && s.IndexOf(',') < 0 && Enum.TryParse(s, true, out KeyCode k) && Enum.IsDefined(k) && k != KeyCode.None) return k;
        throw new ArgumentException("Input Key named: " + name + " is unknown");
    }

    public static bool GetKey(KeyCode k) => held.Contains(k);
    public static bool GetKeyDown(KeyCode k) => held.Contains(k) && !prev.Contains(k);
    public static bool GetKeyUp(KeyCode k) => !held.Contains(k) && prev.Contains(k);
    public static bool GetKey(string name) => GetKey(KeyFromName(name));
    public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
    public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));

    /// <summary>
    /// Gives -1, 0 or 1 at once from WASD or the arrows unless SetAxis gave a nonzero value, so
    /// holding D and A together reads 1 - 1 = 0; Unity smooths keyboard axes and throws for an axis
    /// the Input Manager does not define, while here any other name gives 0.
    /// </summary>
    public static float GetAxis(string name)
    {
        if (axes.TryGetValue(name, out var v) && v != 0f) return v;
        if (name == "Horizontal") return Key(KeyCode.D, KeyCode.RightArrow) - Key(KeyCode.A, KeyCode.LeftArrow);
        if (name == "Vertical") return Key(KeyCode.W, KeyCode.UpArrow) - Key(KeyCode.S, KeyCode.DownArrow);
        return 0f;
    }

    static float Key(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;
    public static float GetAxisRaw(string name) => GetAxis(name);
    /// <summary>
    /// A button never set reads as not held, whereas Unity throws for a button the Input Manager
    /// does not define.
    /// </summary>
    public static bool GetButton(string name) => buttons.Contains(name);
    public static bool GetButtonDown(string name) => buttons.Contains(name) && !prevButtons.Contains(name);
    public static bool GetButtonUp(string name) => !buttons.Contains(name) && prevButtons.Contains(name);
    public static bool GetMouseButton(int n) => GetKey(KeyCode.Mouse0 + n);
    public static bool GetMouseButtonDown(int n) => GetKeyDown(KeyCode.Mouse0 + n);
    public static bool GetMouseButtonUp(int n) => GetKeyUp(KeyCode.Mouse0 + n);

    public static void ResetInputAxes()
    {
        held.Clear();
        prev.Clear();
        buttons.Clear();
        prevButtons.Clear();
        axes.Clear();
    }

    internal static void Snapshot()
    {
        prev = new HashSet<KeyCode>(held);
        prevButtons = new HashSet<string>(buttons);
    }
}

public enum CursorLockMode { None, Locked, Confined }

public static class Cursor
{
    /// <summary>
    /// Only stored; the system cursor is neither locked nor hidden as it is in Unity.
    /// </summary>
    public static CursorLockMode lockState { get; set; }
    public static bool visible { get; set; } = true;
}

public enum LogType { Error, Assert, Warning, Log, Exception }

public static class Debug
{
    public static void Log(object message) => Write(message, LogType.Log, "");
    public static void LogWarning(object message) => Write(message, LogType.Warning, "");
    public static void LogError(object message) => Write(message, LogType.Error, "");
    public static void LogException(Exception e) => Write(e.GetType().Name + ": " + e.Message, LogType.Exception, e.StackTrace ?? "");

    static void Write(object message, LogType type, string stackTrace)
    {
        var text = message?.ToString() ?? "Null";
        Console.Out.WriteLine(text);
        Application.Raise(text, stackTrace, type);
    }
}

public static class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public static event LogCallback logMessageReceived;
    internal static void Raise(string text, string stack, LogType type) => logMessageReceived?.Invoke(text, stack, type);

    // STREAMING_ASSETS_PATH, else the first src/StreamingAssets found walking up from the binaries, then the working directory.
    public static string streamingAssetsPath
    {
        get
        {
            var env = Environment.GetEnvironmentVariable("STREAMING_ASSETS_PATH");
            if (!string.IsNullOrEmpty(env)) return env;
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var p = Path.Combine(dir.FullName, "src", "StreamingAssets");
                    if (Directory.Exists(p)) return p;
                }
            }
            // Unity gives a fixed StreamingAssets folder inside the player's data folder, with no
            // variable or search.
            return Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        }
    }

    /// <summary>
    /// Only logs the address and opens nothing, unlike Unity, which hands it to the system to open.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

    /// <summary>
    /// Logs and sets QuitRequested for the host to read; Unity closes the player instead, outside
    /// the editor.
    /// </summary>
    public static void Quit()
    {
        Debug.Log("Application.Quit");
        EngineHost.QuitRequested = true;
    }
}
