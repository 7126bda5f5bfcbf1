// Stand-in for the Unity engine's objects and player loop: components, messages (Start right after
// Awake), scaled time, Invoke, coroutines, 2D box physics; Engine is the host side (scenes, frames).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// Keeps every live object in Engine.Objects and runs each frame in a fixed order: a pending scene
/// is built and woken, time advances by timeScale / 60, bodies move and collisions are sent, each
/// MonoBehaviour gets Update, due timers fire, then visibility is checked.
/// </summary>
public class Object
{
    public string name;

    public static void Destroy(GameObject obj, float t) => Engine.After(t, null, () => Engine.Objects.Remove(obj));

    // Copies the prefab with its components and their field values.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The copy keeps the prefab's name, unlike Unity, which appends (Clone) to it.
        var copy = (GameObject)original.MemberwiseClone();
        copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
        copy.components.ForEach(c => c.gameObject = copy);
        copy.transform.position = position;
        Engine.Objects.Add(copy);
        Engine.AwakeAndStart(copy);
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public List<Component> components = new();
    public Transform transform => GetComponent<Transform>();

    // Host side: live in the loaded scene unless it is a prefab.
    public GameObject(string name, bool prefab = false)
    {
        this.name = name;
        AddComponent<Transform>();
        if (!prefab)
            Engine.Objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// An unknown tag gives an empty array here, unlike Unity, which throws for a tag that is not
    /// defined.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects.Where(o => o.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
}

public class MonoBehaviour : Component
{
    public void Invoke(string methodName, float time) => Engine.After(time, this, () => SendMessage(methodName));

    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
            Engine.After((routine.Current as WaitForSeconds)?.seconds ?? 0f, this, () => StartCoroutine(routine));
    }

    // Calls the named method, private ones too, if there is one.
    public void SendMessage(string methodName, params object[] args)
    {
        // Only this behaviour is searched, unlike Unity's SendMessage, which reaches every
        // MonoBehaviour on the game object.
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}

// Host side: the scenes and the player loop, 60 frames a second.
public static class Engine
{
    public static Action[] Scenes = new Action[2];
    public static List<GameObject> Objects = new();
    public static bool Quit;
    internal static int Pending = -1;
    static List<(float at, MonoBehaviour owner, Action act)> timers = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    public static void Run(float seconds)
    {
        for (int i = 0; i < (int)Math.Round(seconds * 60); i++)
            Frame();
    }

    public static void Frame()
    {
        if (Pending >= 0)
        {
            Objects.Clear();
            Application.loadedLevel = Pending;
            Pending = -1;
            Scenes[Application.loadedLevel]();
            AwakeAndStart(Objects.ToArray());
        }
        Time.deltaTime = Time.timeScale / 60f;
        Time.time += Time.deltaTime;
        Physics();
        foreach (MonoBehaviour b in All<MonoBehaviour>())
            b.SendMessage("Update");
        foreach (var t in timers.Where(t => t.at <= Time.time).ToList())
        {
            timers.Remove(t);
            if (t.owner == null || Objects.Contains(t.owner.gameObject))
                t.act();
        }
        Visibility();
    }

    // Live components, in the order they were added.
    public static IEnumerable<T> All<T>() where T : Component => Objects.SelectMany(o => o.components.OfType<T>()).ToList().Where(c => Objects.Contains(c.gameObject));

    internal static void After(float seconds, MonoBehaviour owner, Action act) => timers.Add((Time.time + seconds, owner, act));

    internal static void AwakeAndStart(params GameObject[] objects)
    {
        foreach (string message in new[] { "Awake", "Start" })
            Array.ForEach(objects, o => Send(o, message));
    }

    internal static void Send(GameObject go, string message, params object[] args)
    {
        foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            b.SendMessage(message, args);
    }

    // Moves bodies, then tells both sides of each box overlap that began.
    static void Physics()
    {
        foreach (Rigidbody2D body in All<Rigidbody2D>().Where(b => !b.isKinematic))
        {
            body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
            body.transform.position.x += body.velocity.x * Time.deltaTime;
            body.transform.position.y += body.velocity.y * Time.deltaTime;
        }
        List<Collider2D> boxes = All<Collider2D>().Where(c => !c.isTrigger).ToList();
        HashSet<(Collider2D, Collider2D)> now = boxes.SelectMany((a, i) => boxes.Skip(i + 1)
            .Where(b => (a.GetComponent<Rigidbody2D>() ?? b.GetComponent<Rigidbody2D>()) != null && Overlap(a.transform.position, a.size, b.transform.position, b.size))
            .Select(b => (a, b))).ToHashSet();
        foreach ((Collider2D a, Collider2D b) in now.Except(touching))
        {
            Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
            Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
        }
        touching = now;
    }

    static bool Overlap(Vector3 p, Vector2 size, Vector3 q, Vector2 other)
    {
        return Math.Abs(p.x - q.x) < (size.x + other.x) / 2 && Math.Abs(p.y - q.y) < (size.y + other.y) / 2;
    }

    // A renderer whose box (its collider's) leaves the camera's view gets OnBecameInvisible.
    static void Visibility()
    {
        Camera cam = Camera.main;
        if (cam == null)
            return;
        var view = new Vector2(2 * cam.orthographicSize * Screen.width / Screen.height, 2 * cam.orthographicSize);
        foreach (Renderer r in All<Renderer>())
        {
            bool seen = Overlap(r.transform.position, r.GetComponent<Collider2D>().size, cam.transform.position, view);
            if (r.isVisible && !seen)
                Send(r.gameObject, "OnBecameInvisible");
            r.isVisible = seen;
        }
    }
}
