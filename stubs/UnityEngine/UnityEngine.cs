// A plain stand-in for the Unity engine, not Unity: only what the game's scripts and example/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class SerializeField : Attribute
{
}

public enum KeyCode
{
    Space,
    W
}

public struct Quaternion
{
    public static Quaternion identity;
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
}

public struct Vector3(float x, float y)
{
    public float x = x, y = y;
    public static Vector3 left = new Vector3(-1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y);
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f);
}

public static class Time
{
    /// <summary>
    /// Fixed at a sixtieth of a second here, whereas Unity's Time.deltaTime is the measured length
    /// of the last frame.
    /// </summary>
    public const float deltaTime = 1f / 60;
}

public static class Random
{
    static System.Random random = new();

    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Input
{
    public static HashSet<KeyCode> down = new(), up = new();

    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static bool GetKeyUp(KeyCode key) => up.Contains(key);
}

public static class Application
{
    public static event Action quitting;

    public static void Quit() => quitting?.Invoke();
}

public class Object
{
    public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, default);

    /// <summary>
    /// This stub copies only the object and its components, each shallowly, with Awake run on each
    /// copy; Unity's Instantiate also copies the children and points references inside the copied
    /// hierarchy at the copies.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.transform.position = position;
        foreach (var component in original.components)
        {
            copy.Add((Component)component.MemberwiseClone());
        }
        return copy;
    }

    public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);
    public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
}

public class Transform
{
    public GameObject gameObject;
    public Transform parent;
    public Vector3 localPosition;

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        // Position is the parent's position plus the local offset only, while Unity's Transform
        // also applies the parents' rotation and scale.
        set => localPosition = parent == null ? value : value + parent.position * -1;
    }
}

public class GameObject : Object
{
    public string name, tag;
    public Transform transform;
    internal List<Component> components = new();
    internal bool active = true, kept;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

    public void SetActive(bool value) => active = value;
    public bool CompareTag(string value) => tag == value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    internal Component Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        Call(component, "Awake");
        return component;
    }

    /// <summary>
    /// A method that no script has is skipped silently here and any number of arguments is passed
    /// on, whereas Unity's SendMessage takes at most one argument and by default logs an error when
    /// no component receives the message.
    /// </summary>
    public void SendMessage(string method, params object[] args) => Array.ForEach(GetComponents<MonoBehaviour>(), script => Call(script, method, args));

    // A script's exception is one line on standard error, as in Unity's console, and the frame goes on.
    static void Call(Component component, string method, params object[] args)
    {
        try
        {
            component.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(component, args);
        }
        catch (Exception e)
        {
            var error = e.InnerException ?? e;
            Console.Error.WriteLine(error.GetType().Name + ": " + error.Message);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
}

public class MonoBehaviour : Component
{
}

public class AudioSource : Component
{
    public float volume = 1;
    public bool isPlaying;

    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
}

public class Collider2D : Component
{
    public Vector2 size;
    public bool isTrigger;
}

public static class Engine
{
    public static List<GameObject> objects = new();
    internal static List<GameObject> destroyed = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    // One frame: physics, Update on every script of every active object, then what was destroyed goes.
    public static void Frame()
    {
        Physics();
        foreach (var obj in objects.ToArray())
        {
            if (obj.activeInHierarchy)
            {
                obj.SendMessage("Update");
            }
        }
        objects.RemoveAll(destroyed.Contains);
        destroyed.Clear();
        Input.down.Clear();
        Input.up.Clear();
    }

    static void Physics()
    {
        var active = objects.Where(o => o.activeInHierarchy).ToList();
        var boxes = active.SelectMany(o => o.GetComponents<Collider2D>()).ToList();
        foreach (var body in active.SelectMany(o => o.GetComponents<Rigidbody2D>()))
        {
            var box = body.gameObject.GetComponent<Collider2D>();
            body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
            Vector3 from = body.transform.position, to = from + (Vector3)body.velocity * Time.deltaTime;
            foreach (var floor in boxes.Where(b => !b.isTrigger && b != box && body.velocity.y <= 0))
            {
                float rest = floor.transform.position.y + (floor.size.y + box.size.y) / 2;
                if (from.y >= rest && to.y < rest && Math.Abs(to.x - floor.transform.position.x) < (box.size.x + floor.size.x) / 2)
                {
                    to.y = rest;
                    body.velocity.y = 0;
                }
            }
            body.transform.position = to;
        }
        var now = boxes.Where(b => b.isTrigger).SelectMany(t => boxes.Where(b => b != t && Overlap(t, b)).Select(b => (t, b))).ToHashSet();
        foreach (var (trigger, other) in now.Except(touching))
        {
            trigger.gameObject.SendMessage("OnTriggerEnter2D", other);
        }
        foreach (var (trigger, other) in touching.Except(now))
        {
            trigger.gameObject.SendMessage("OnTriggerExit2D", other);
        }
        touching = now;
    }

    static bool Overlap(Collider2D a, Collider2D b)
    {
        Vector3 p = a.transform.position, q = b.transform.position;
        return Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2;
    }
}
