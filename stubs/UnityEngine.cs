// Stand-in for the Unity engine: only the members that the scripts call, and Engine, a plain
// player loop that the example and the tests drive. Nothing is drawn or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    // As in Unity, a destroyed object compares equal to null.
    static bool Dead(Object o) => o is null || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : (object)a == b;
    public static bool operator !=(Object a, Object b) => !(a == b);

    /// <summary>
    /// Destroy acts at once here: the object, its components and its children compare equal to null
    /// from this call on. Unity delays destruction until after the current Update loop.
    /// </summary>
    public static void Destroy(Object obj)
    {
        obj.destroyed = true;
        if (obj is GameObject g)
        {
            foreach (var c in g.components) c.destroyed = true;
            foreach (var child in g.transform.children) Destroy(child.gameObject);
        }
    }

    // Copies the whole object tree; references inside the copy to the original's own parts
    // point at the copy's parts. The copy is active.
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        var root = original is Component c ? c.gameObject : original as GameObject;
        var map = new Dictionary<Object, Object>();
        Copy(root, map);
        foreach (var copy in map.Values)
            for (var t = copy.GetType(); t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(copy);
                    if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(copy, mapped);
                    if (v is not Array a) continue;
                    a = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++)
                        if (a.GetValue(i) is Object e && map.TryGetValue(e, out var m)) a.SetValue(m, i);
                    f.SetValue(copy, a);
                }
        var go = (GameObject)map[root];
        go.transform.position = position;
        go.transform.rotation = rotation;
        // Unity gives the clone its source's active state and a name ending in (Clone); here the
        // clone is always activated and keeps the name unchanged.
        go.SetActive(true);
        return (T)map[original];
    }

    static void Copy(GameObject g, Dictionary<Object, Object> map)
    {
        var go = (GameObject)g.MemberwiseClone();
        map[g] = go;
        GameObject.all.Add(go);
        foreach (var c in g.components) map[c] = (Component)c.MemberwiseClone();
        foreach (var child in g.transform.children) Copy(child.gameObject, map);
    }
}

public class GameObject : Object
{
    internal static List<GameObject> all = new List<GameObject>();
    public string name;
    public string tag = "Untagged";
    public bool activeSelf = true;
    internal Component[] components = new Component[0];
    public Transform transform;

    public GameObject(string name = "GameObject")
    {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) { activeSelf = value; }

    public T AddComponent<T>() where T : Component, new()
    {
        // No Awake is called here, while Unity runs Awake as a script is added to an active
        // object; Start still comes from the player loop.
        var c = new T { gameObject = this };
        components = components.Append(c).ToArray();
        return c;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// A method that no script defines is skipped silently here, while Unity's SendMessage logs an
    /// error by default when nothing receives it. Only methods without parameters are found.
    /// </summary>
    public void SendMessage(string methodName) { foreach (var c in components.OfType<MonoBehaviour>()) Engine.Call(c, methodName); }

    /// <summary>
    /// A tag that was never defined gives an empty array here; Unity throws for it.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    public void InvokeRepeating(string methodName, float time, float repeatRate) =>
        Engine.invokes.Add(new Engine.Timer { behaviour = this, method = methodName, next = Time.time + time, rate = repeatRate });

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class WaitForSeconds { public float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

// The player loop.
public static class Engine
{
    internal class Timer { public MonoBehaviour behaviour; public string method; public IEnumerator routine; public float next, rate; }
    internal static List<Timer> invokes = new List<Timer>(), routines = new List<Timer>();
    static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    const float step = 0.02f, due = 0.001f;

    // Begins again from an empty scene.
    public static void Reset()
    {
        GameObject.all.Clear(); invokes.Clear(); routines.Clear(); started.Clear();
        Time.time = 0f;
    }

    // Advances the scene by seconds, in fixed steps of 0.02 s.
    public static void Run(float seconds)
    {
        for (int n = (int)MathF.Round(seconds / step); n > 0; n--) Step();
    }

    static bool Live(MonoBehaviour b) => b != null && b.gameObject.activeInHierarchy;

    static void Step()
    {
        Time.deltaTime = step;
        Time.time += step;
        var scripts = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
        foreach (var b in scripts) if (started.Add(b)) Call(b, "Start");
        foreach (var i in invokes.ToList())
            if (Live(i.behaviour) && i.next <= Time.time + due) { i.next += i.rate; Call(i.behaviour, i.method); }
        foreach (var b in scripts) if (Live(b)) Call(b, "FixedUpdate");
        foreach (var b in scripts) if (Live(b)) Call(b, "Update");
        foreach (var r in routines.ToList())
            if (r.next <= Time.time + due && routines.Remove(r) && Live(r.behaviour)) Resume(r.behaviour, r.routine);
    }

    internal static void Resume(MonoBehaviour b, IEnumerator routine)
    {
        if (routine.MoveNext())
            routines.Add(new Timer { behaviour = b, routine = routine, next = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : step) });
    }

    internal static void Call(MonoBehaviour b, string method) =>
        b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);
}

public enum Space { World }

public class Transform : Component
{
    Transform _parent;
    internal Transform[] children = new Transform[0];
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent
    {
        get => _parent;
        // Setting parent keeps localPosition here, so the world position moves with the parent,
        // while Unity's parent setter keeps the world position. The child is also not removed from
        // an old parent's children.
        set { _parent = value; value.children = value.children.Append(this).ToArray(); }
    }

    public Vector3 position
    {
        get => _parent is null ? localPosition : _parent.position + _parent.rotation * localPosition;
        set => localPosition = _parent is null ? value : _parent.rotation.Inverse() * (value - _parent.position);
    }

    public Quaternion rotation
    {
        get => _parent is null ? localRotation : _parent.rotation * localRotation;
        set => localRotation = _parent is null ? value : _parent.rotation.Inverse() * value;
    }

    public void Translate(Vector3 translation, Space relativeTo) { position = position + translation; }
}

public class RectTransform : Transform { }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 one => new Vector3(1f, 1f, 1f);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : default;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public Vector2 normalized => ((Vector3)this).normalized;
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
}

// Rotations in Unity's conventions: degrees, Euler angles applied z, then x, then y.
public struct Quaternion
{
    N.Quaternion q;
    Quaternion(N.Quaternion q) { this.q = q; }
    public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

    public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));

    // Looks along forward with the world's up kept up.
    public static Quaternion LookRotation(Vector3 forward) =>
        Euler(-MathF.Atan2(forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)) * Mathf.Rad2Deg, MathF.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0f);

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, Math.Clamp(t, 0f, 1f)));

    public Vector3 eulerAngles => new Vector3(
        Degrees(MathF.Asin(Math.Clamp(2f * (q.W * q.X - q.Y * q.Z), -1f, 1f))),
        Degrees(MathF.Atan2(2f * (q.W * q.Y + q.X * q.Z), 1f - 2f * (q.X * q.X + q.Y * q.Y))),
        Degrees(MathF.Atan2(2f * (q.W * q.Z + q.X * q.Y), 1f - 2f * (q.X * q.X + q.Z * q.Z))));

    static float Degrees(float radians) => (radians * Mathf.Rad2Deg + 360f) % 360f;
    internal Quaternion Inverse() => new Quaternion(N.Quaternion.Inverse(q));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
    public static Vector3 operator *(Quaternion r, Vector3 v)
    {
        var p = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), r.q);
        return new Vector3(p.X, p.Y, p.Z);
    }
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity;
    public const float Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;
}

public static class Time { public static float deltaTime, time; }

public struct Color { public float r, g, b, a; public static Color red => new Color { r = 1f, a = 1f }; }

// Editor drawing: does nothing here.
public static class Gizmos { public static Color color; public static void DrawWireSphere(Vector3 center, float radius) { } }

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

// Particles and lines are drawn by the renderer, which is not rebuilt.
public class ParticleSystem : Component { public void Play() { } public void Stop() { } }

public class LineRenderer : Component { public void SetPosition(int index, Vector3 position) { } }

public class AudioClip : Object { }

public class AudioSource : Component
{
    public bool isPlaying;
    public void Stop() { isPlaying = false; }
    public void PlayOneShot(AudioClip clip) { isPlaying = true; }
}
