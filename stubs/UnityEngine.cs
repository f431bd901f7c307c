// Stand-in for the Unity engine (UnityEngine): a plain stand-in, not a rebuild. It holds only the members
// that the game's scripts call, and Engine, the small runtime that a host program drives frame by frame:
// Awake, Start and Update, invokes and coroutines on scaled time, messages sent by name, and scene loads
// through the scene builder that the host registers. Positions follow the parent without its rotation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    // As in Unity, a destroyed object compares equal to null.
    public static bool operator ==(Object a, Object b)
    {
        bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => base.Equals(other);
    public override int GetHashCode() => base.GetHashCode();

    // Clones the object and its components (not its children) into the scene.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.SetActive(original.activeSelf);
        // Each component is a shallow MemberwiseClone, so array and object fields are shared with
        // the original. Unity copies serialized fields and remaps references into the clone.
        foreach (var c in original.components.Where(c => !(c is Transform)).Select(c => c.Copy()))
        {
            if (c is MonoBehaviour m)
                m.awoken = m.started = false;
            copy.Add(c);
        }
        return copy;
    }

    /// <summary>
    /// Removal here is immediate. Unity's Destroy waits until the end of the current frame, so
    /// later code in the same Update still sees the object there.
    /// </summary>
    public static void Destroy(GameObject obj)
    {
        obj.destroyed = true;
        Engine.objects.Remove(obj);
        Engine.kept.Remove(obj);
        foreach (var c in obj.components)
            c.destroyed = true;
        foreach (var child in obj.transform.children.ToList())
            Destroy(child.gameObject);
        Engine.invokes.RemoveAll(i => i.owner.destroyed);
        Engine.routines.RemoveAll(r => r.owner.destroyed);
    }

    public static void DontDestroyOnLoad(GameObject target) => Engine.kept.Add(target);
}

public sealed class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal readonly List<Component> components = new List<Component>();
    bool active = true;

    // A RectTransform among the types takes the place of the plain Transform, as in Unity.
    public GameObject(string name, params Type[] types)
    {
        this.name = name;
        transform = (Transform)Add((Component)Activator.CreateInstance(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform)));
        Engine.objects.Add(this);
        foreach (var type in types.Where(t => t != typeof(RectTransform)))
            AddComponent(type);
    }

    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        active = value;
        Engine.ActiveChanged();
    }

    public Component AddComponent(Type type) => Add((Component)Activator.CreateInstance(type));

    internal Component Add(Component c)
    {
        c.gameObject = this;
        components.Add(c);
        Engine.ActiveChanged();
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => Engine.Active().FirstOrDefault(o => o.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    /// <summary>
    /// Any tag string is accepted and simply matches nothing. Unity throws for a tag not defined in
    /// its tag manager.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(o => o.tag == tag).ToArray();

    public void SendMessage(string methodName) => Send(methodName, new object[0]);
    public void SendMessage(string methodName, object value) { Send(methodName, new[] { value }); }

    // Calls the method on each script of the object, private ones too; one that returns IEnumerator
    // is started as a coroutine, as Unity does.
    void Send(string methodName, object[] args)
    {
        bool received = false;
        foreach (var script in components.OfType<MonoBehaviour>().ToList())
        {
            var method = script.GetType().GetMethods(Engine.Any).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
                continue;
            received = true;
            if (Engine.Call(script, method, args) is IEnumerator routine)
                script.StartCoroutine(routine);
        }
        if (!received)
            Console.WriteLine("SendMessage " + methodName + " has no receiver on " + name);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public bool CompareTag(string tag) => gameObject.tag == tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component Copy() => (Component)MemberwiseClone();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    /// <summary>
    /// Unity's StartCoroutine returns a Coroutine handle; this one returns nothing.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) { Engine.Resume(new Engine.Routine { owner = this, body = routine }); }

    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        var method = GetType().GetMethod(methodName, Engine.Any);
        Engine.invokes.Add(new Engine.Invoke { owner = this, method = method, next = Engine.time + time, every = repeatRate });
    }

    public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
}

public class Transform : Component
{
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Transform parent
    {
        get { return parentTransform; }
        // Changing the parent keeps localPosition, so the world position jumps to parent plus
        // local. Unity's parent setter keeps the world position instead.
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            Engine.ActiveChanged();
        }
    }

    public Vector3 position
    {
        // The parent's scale is ignored as well as its rotation. In Unity a parent's scale
        // multiplies the child's offset.
        get { return parent == null ? localPosition : parent.position + localPosition; }
        set { localPosition = parent == null ? value : value - parent.position; }
    }

    public Transform GetChild(int index) => children[index];

    // Moves in world space; only Space.World is used by the scripts.
    public void Translate(Vector3 translation, Space relativeTo) => position = position + translation;

    public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
}

public class RectTransform : Transform { }

public enum Space { World, Self }

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => (float)Math.Sqrt(sqrMagnitude);
    public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
}

// A rotation, kept here only as the direction that it faces.
public struct Quaternion
{
    public Vector3 forward;

    public static Quaternion identity => new Quaternion { forward = new Vector3(0, 0, 1) };
    public static Quaternion LookRotation(Vector3 forward) => new Quaternion { forward = forward.normalized };
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public static class Mathf
{
    public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
}

public static class Time
{
    public static float timeScale = 1;
    public static float deltaTime;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static int loadedLevel { get; internal set; }

    // Loads at the end of the frame, as in Unity.
    public static void LoadLevel(int index) => Engine.pendingLoad = index;
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values live only in memory for the process, and Engine.Reset clears them. Unity keeps
    /// PlayerPrefs on disk across runs.
    /// </summary>
    internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

    public static void SetInt(string key, int value) => values[key] = value;
    public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class AudioListener
{
    public static bool pause;
}

public class AudioSource : Behaviour
{
    public bool isPlaying;

    /// <summary>
    /// isPlaying stays true once set, since no clip plays. In Unity it turns false when the clip
    /// ends or Stop is called.
    /// </summary>
    public void Play()
    {
        isPlaying = true;
        Console.WriteLine("[sound] " + gameObject.name + " plays");
    }
}

public class Animator : Behaviour
{
    public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
    public string state;

    public void SetBool(string name, bool value) => bools[name] = value;
    /// <summary>
    /// Only records the state name; unlike Unity, no transition or clip runs.
    /// </summary>
    public void Play(string stateName) => state = stateName;
}

public class Animation : Behaviour
{
    public string clip;

    public void Play(string animation) => clip = animation;
}

public class Collider : Component
{
    public bool enabled = true;
}

public class CapsuleCollider : Collider { }

public class CanvasGroup : Component
{
    public float alpha = 1;
}

public class Sprite : Object { }

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public class SerializeField : Attribute { }

// The runtime that a host program drives in place of Unity's player loop; not part of Unity's surface.
public static class Engine
{
    public const double FrameTime = 0.02;
    public static readonly List<GameObject> objects = new List<GameObject>();
    public static Action<int> BuildScene;
    internal static readonly List<GameObject> kept = new List<GameObject>();
    internal static readonly List<Invoke> invokes = new List<Invoke>();
    internal static readonly List<Routine> routines = new List<Routine>();
    internal static double time;
    internal static int frame, pendingLoad = -1;
    internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    internal class Invoke { public MonoBehaviour owner; public MethodInfo method; public double next; public float every; }
    internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double at; public int frame; }

    internal static List<GameObject> Active() => objects.Where(o => o.activeInHierarchy).ToList();

    static List<MonoBehaviour> Scripts() => Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

    static bool Running(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;

    // Awake for scripts whose objects have become active; coroutines end on objects that are no longer.
    internal static void ActiveChanged()
    {
        routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        foreach (var m in Scripts().Where(m => !m.awoken))
        {
            m.awoken = true;
            Message(m, "Awake");
        }
    }

    static void Message(MonoBehaviour m, string name) => Call(m, m.GetType().GetMethod(name, Any), new object[0]);

    // A script's fault is printed and the frame goes on, as in Unity.
    internal static object Call(MonoBehaviour target, MethodInfo method, object[] args)
    {
        try { return method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
        catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message + " (" + target.GetType().Name + "." + method.Name + ")"); return null; }
    }

    internal static void Resume(Routine r)
    {
        routines.Remove(r);
        bool more;
        try { more = r.body.MoveNext(); }
        catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message + " (coroutine of " + r.owner.GetType().Name + ")"); return; }
        if (!more || !Running(r.owner))
            return;
        var wait = r.body.Current as WaitForSeconds;
        r.at = wait != null ? time + wait.seconds : -1;
        r.frame = frame;
        routines.Add(r);
    }

    // One frame: Start, Update, then the invokes and coroutines that are due, then a pending scene load.
    public static void Step()
    {
        double dt = FrameTime * Time.timeScale;
        Time.deltaTime = (float)dt;
        time += dt;
        frame++;
        var scripts = Scripts();
        foreach (var m in scripts.Where(m => !m.started && Running(m)))
        {
            m.started = true;
            Message(m, "Start");
        }
        foreach (var m in scripts.Where(m => m.started && Running(m)))
            Message(m, "Update");
        foreach (var i in invokes.ToList())
            while (invokes.Contains(i) && i.next <= time + 1e-6)
            {
                i.next += i.every;
                Call(i.owner, i.method, new object[0]);
            }
        foreach (var r in routines.ToList())
            if (routines.Contains(r) && (r.at < 0 ? r.frame < frame : r.at <= time + 1e-6))
                Resume(r);
        if (pendingLoad >= 0)
        {
            int scene = pendingLoad;
            pendingLoad = -1;
            Load(scene);
        }
    }

    // Removes the scene's objects but those kept with DontDestroyOnLoad, then has the host build scene n.
    public static void Load(int n)
    {
        Unload();
        Application.loadedLevel = n;
        Console.WriteLine("[scene] scene " + n + " loaded");
        BuildScene?.Invoke(n);
    }

    static void Unload()
    {
        foreach (var o in objects.Where(o => o.transform.parent == null && !kept.Contains(o)).ToList())
            Object.Destroy(o);
    }

    // A fresh start, as a new run of the game: no objects, saved values or time scale carried over.
    public static void Reset()
    {
        kept.Clear();
        Unload();
        time = frame = 0;
        pendingLoad = -1;
        Time.timeScale = 1;
        AudioListener.pause = false;
        PlayerPrefs.values.Clear();
    }
}
