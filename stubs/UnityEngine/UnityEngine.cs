// A plain stand-in for the Unity engine, not the engine: the members that src/ calls and a frame loop
// that runs the scripts as Unity does. No rendering; bodies fall, move and are pushed out of static boxes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 zero => default;
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public Vector2 normalized => this * (1 / MathF.Max(1e-5f, magnitude));
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float k) => new Vector2(a.x * k, a.y * k);
    public static Vector2 operator *(float k, Vector2 a) => a * k;
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public override string ToString() => $"({x:F2}, {y:F2})";
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    public Vector3 normalized => this * (1 / MathF.Max(1e-5f, MathF.Sqrt(x * x + y * y + z * z)));
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

/// <summary>The scripts turn about z alone.</summary>
public struct Quaternion
{
    /// <summary>
    /// The angle is stored as given, so it can be negative or above 360, whereas Unity's
    /// eulerAngles are normalised to 0..360.
    /// </summary>
    public Vector3 eulerAngles;
    public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
}

public static class Mathf
{
    public const float Rad2Deg = 180 / MathF.PI;
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static float Abs(float f) => MathF.Abs(f);
}

public static class Debug
{
    /// <summary>
    /// Writes to standard output instead of the Unity console.
    /// </summary>
    public static void Log(object message) => Console.WriteLine(message);
}

public class Object
{
    /// <summary>
    /// Only a GameObject can be passed here: for a component the cast throws, whereas Unity removes
    /// that component. Child objects stay in Engine.Objects, while Unity destroys them with the
    /// parent.
    /// </summary>
    public static void Destroy(Object obj, float t = 0) => Engine.Later(t, () => Engine.Objects.Remove((GameObject)obj));

    /// <summary>
    /// Children are not copied, and each component is a shallow clone whose references still point
    /// at the original's objects. Unity clones the hierarchy and remaps references inside it.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        var from = (GameObject)original;
        var copy = new GameObject { tag = from.tag, layer = from.layer };
        copy.components.Clear();
        foreach (var component in from.components) copy.Bind((Component)component.MemberwiseClone());
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Engine.Objects.Add(copy);
        return copy;
    }
}

/// <summary>Out of Engine.Objects it serves as a prefab.</summary>
public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    internal readonly List<Component> components = new();
    public GameObject() => Bind(new Transform());
    public Transform transform => (Transform)components[0];
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() => (T)Bind(new T());
    internal Component Bind(Component component) { component.gameObject = this; components.Add(component); return component; }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

/// <summary>A child follows its parent's position, rotation about z and scale.</summary>
public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
    public Quaternion localRotation;
    float angle => (parent?.angle ?? 0) + localRotation.eulerAngles.z;
    public Vector3 lossyScale => parent == null ? localScale : Scale(parent.lossyScale, localScale);

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + Turn(Scale(parent.lossyScale, localPosition), parent.angle);
        // Sets localPosition directly, so on a child the value is not converted from world space
        // as Unity does.
        set => localPosition = value; // set on root objects alone
    }

    public Quaternion rotation
    {
        get => Quaternion.Euler(new Vector3(0, 0, angle));
        set => localRotation = Quaternion.Euler(new Vector3(0, 0, value.eulerAngles.z - (parent?.angle ?? 0)));
    }

    static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

    static Vector3 Turn(Vector3 v, float degrees)
    {
        float r = degrees / Mathf.Rad2Deg, c = MathF.Cos(r), s = MathF.Sin(r);
        return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
    }
}

public class MonoBehaviour : Component
{
    public void Invoke(string methodName, float time) => Engine.Later(time, () => Engine.Call(this, methodName));
}

/// <summary>
/// Bodies are pushed only out of non-trigger colliders on objects without a Rigidbody2D, so two
/// bodies pass through each other, unlike Unity.
/// </summary>
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float mass = 1, gravityScale = 1;
    internal Vector2 force;

    /// <summary>Acts over the next physics step.</summary>
    public void AddForce(Vector2 force) => this.force += force;
}

/// <summary>Takes no scale: the scripts only mirror it.</summary>
public abstract class Collider2D : Component
{
    public bool isTrigger;
    internal Vector2 Center => transform.position;
    internal abstract Vector2 Half { get; }
    internal virtual Vector2 Nearest(Vector2 p) =>
        new Vector2(Math.Clamp(p.x, Center.x - Half.x, Center.x + Half.x), Math.Clamp(p.y, Center.y - Half.y, Center.y + Half.y));
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
    internal override Vector2 Half => size * 0.5f;
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;
    internal override Vector2 Half => new Vector2(radius, radius);
    internal override Vector2 Nearest(Vector2 p) { var d = p - Center; return d.magnitude <= radius ? p : Center + d.normalized * radius; }
}

public class Collision2D { public GameObject gameObject; }

public struct RaycastHit2D { public Collider2D collider; }

public static class Physics2D
{
    public static Vector2 gravity = new Vector2(0, -9.81f);

    /// <summary>A circle counts by its bounding box.</summary>
    public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) => new RaycastHit2D
    {
        collider = Engine.Colliders().FirstOrDefault(c => (layerMask >> c.gameObject.layer & 1) != 0 && Engine.Meets(c, start, end))
    };
}

public static class LayerMask
{
    /// <summary>The project's user layer is Platform.</summary>
    public static int NameToLayer(string layerName) => layerName == "Platform" ? 8 : -1;
}

/// <summary>Keeps the parameters; no state machine plays them.</summary>
public class Animator : Component
{
    public readonly Dictionary<string, object> parameters = new();
    public void SetBool(string name, bool value) => parameters[name] = value;
    public void SetFloat(string name, float value) => parameters[name] = value;
    public void SetTrigger(string name) => parameters[name] = true;
    public void ResetTrigger(string name) => parameters[name] = false;
}

public class Renderer : Component { }

/// <summary>The scene's first camera is the main one: 10 units high on an 800 x 600 screen.</summary>
public class Camera : Component
{
    /// <summary>
    /// The MainCamera tag that Unity's Camera.main requires is not checked here.
    /// </summary>
    public static Camera main => Engine.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        Vector3 c = transform.position;
        return new Vector3((p.x - c.x) * 60 + 400, (p.y - c.y) * 60 + 300, p.z - c.z);
    }
}

/// <summary>Set by the host each frame.</summary>
public static class Input
{
    public static Vector3 mousePosition;
    public static readonly Dictionary<string, float> axes = new();
    public static readonly HashSet<string> buttonsDown = new();
    /// <summary>
    /// Returns the stored value with no smoothing, unlike Unity's keyboard axes.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
}

public static class Application
{
    public static int loadedLevel, levelCount;
    /// <summary>At the end of the frame.</summary>
    public static void LoadLevel(int index) => Engine.pending = index;
}

/// <summary>The scene, the frame loop and the host's level loader.</summary>
public static class Engine
{
    public const float Step = 0.02f;
    const float Skin = 0.001f;
    public static readonly List<GameObject> Objects = new();
    public static Action<int> Loader;
    internal static int? pending;
    static int frames;
    static readonly List<(float at, Action act)> timers = new();
    static readonly HashSet<MonoBehaviour> started = new();
    static List<(Collider2D, Collider2D)> pairs = new();
    static float Now => frames * Step;

    public static void Load(int level)
    {
        Objects.Clear(); timers.Clear(); started.Clear(); pairs.Clear();
        Application.loadedLevel = level;
        Loader(level);
    }

    public static void Frame()
    {
        foreach (var b in Behaviours()) if (started.Add(b)) Call(b, "Start");
        foreach (var b in Behaviours()) Call(b, "FixedUpdate");
        Physics();
        foreach (var b in Behaviours()) Call(b, "Update");
        frames++;
        foreach (var timer in timers.Where(t => t.at <= Now + Skin).ToList()) { timers.Remove(timer); timer.act(); }
        if (pending is int level)
        {
            pending = null;
            if (level < Application.levelCount) Load(level); else Debug.Log("Level " + level + " is not in the build");
        }
    }

    static List<MonoBehaviour> Behaviours() => Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

    internal static List<Collider2D> Colliders() => Objects.SelectMany(o => o.components.OfType<Collider2D>()).ToList();

    internal static void Later(float delay, Action act) => timers.Add((Now + delay, act));

    internal static void Call(MonoBehaviour b, string method, params object[] args) =>
        b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);

    static void Physics()
    {
        var colliders = Colliders();
        foreach (var body in Objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList())
        {
            body.velocity += (body.force * (1 / body.mass) + Physics2D.gravity * body.gravityScale) * Step;
            body.force = Vector2.zero;
            var t = body.transform;
            t.position += (Vector3)(body.velocity * Step);
            foreach (var own in colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
                foreach (var wall in colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null))
                {
                    Vector2 d = own.Center - wall.Center, h = own.Half + wall.Half;
                    float dx = h.x - MathF.Abs(d.x), dy = h.y - MathF.Abs(d.y);
                    if (dx <= 0 || dy <= 0) continue;
                    if (dx < dy) { t.position += new Vector3(MathF.Sign(d.x) * dx, 0); if (body.velocity.x * d.x < 0) body.velocity.x = 0; }
                    else { t.position += new Vector3(0, MathF.Sign(d.y) * dy); if (body.velocity.y * d.y < 0) body.velocity.y = 0; }
                }
        }
        List<(Collider2D, Collider2D)> now = new();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider2D a = colliders[i], b = colliders[j];
                if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() ?? b.GetComponent<Rigidbody2D>()) != null && Touch(a, b)) now.Add((a, b));
            }
        var was = pairs;
        pairs = now;
        foreach (var (a, b) in now.Except(was)) { Send(a, b, "Enter2D"); Send(b, a, "Enter2D"); }
        foreach (var (a, b) in was.Except(now)) { Send(a, b, "Exit2D"); Send(b, a, "Exit2D"); }
    }

    /// <summary>
    /// Only Enter2D and Exit2D messages are sent here; Unity also sends Stay2D.
    /// </summary>
    static void Send(Collider2D to, Collider2D other, string when)
    {
        bool trigger = to.isTrigger || other.isTrigger;
        foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            Call(b, (trigger ? "OnTrigger" : "OnCollision") + when, trigger ? other : new Collision2D { gameObject = other.gameObject });
    }

    static bool Touch(Collider2D a, Collider2D b)
    {
        if (b is CircleCollider2D) (a, b) = (b, a);
        if (a is CircleCollider2D circle) return (b.Nearest(circle.Center) - circle.Center).magnitude <= circle.radius + Skin;
        Vector2 d = a.Center - b.Center, h = a.Half + b.Half;
        return MathF.Abs(d.x) <= h.x + Skin && MathF.Abs(d.y) <= h.y + Skin;
    }

    internal static bool Meets(Collider2D c, Vector2 start, Vector2 end)
    {
        Vector2 d = end - start, lo = c.Center - c.Half - start, hi = c.Center + c.Half - start;
        float t0 = 0, t1 = 1;
        foreach (var (v, l, h) in new[] { (d.x, lo.x, hi.x), (d.y, lo.y, hi.y) })
            if (v != 0) { t0 = MathF.Max(t0, MathF.Min(l / v, h / v)); t1 = MathF.Min(t1, MathF.Max(l / v, h / v)); }
            else if (l > 0 || h < 0) return false;
        return t0 <= t1;
    }
}
