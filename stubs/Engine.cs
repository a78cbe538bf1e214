// Stand-in for the Unity engine's player loop: scenes registered by name, frames on a simulated
// clock (Awake, Start, Update, coroutines, end-of-frame destroys and scene loads), and what the
// start needs: pressing a button or moving a slider by its object's name, and printing the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Engine
{
    // One frame of the simulated clock.
    public const double FrameTime = 1.0 / 60;

    static double time;
    public static bool quit;

    internal static readonly List<GameObject> roots = new List<GameObject>();
    internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
    internal static string pendingScene;

    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, double resumeAt)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
    static List<MonoBehaviour> awakeQueue;

    public static void Register(string sceneName, Action build) => scenes[sceneName] = build;

    // Destroys everything, kept objects too, and sets the clock back.
    public static void Reset()
    {
        roots.ToList().ForEach(Remove);
        destroyQueue.Clear();
        routines.Clear();
        pendingScene = null;
        quit = false;
        time = 0;
    }

    // Destroys every object not kept by DontDestroyOnLoad and builds the scene.
    public static void Load(string sceneName)
    {
        roots.Where(g => !g.kept).ToList().ForEach(Remove);
        Build(scenes[sceneName]);
    }

    // Runs frames for a span of simulated time, or until Application.Quit.
    public static void Run(double seconds)
    {
        for (double end = time + seconds - FrameTime / 2; time < end && !quit;)
        {
            Frame();
        }
    }

    static void Frame()
    {
        time += FrameTime;
        List<MonoBehaviour> behaviours = Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
        {
            b.started = true;
            Call(b, "Start");
        }
        foreach (MonoBehaviour b in behaviours.Where(b => !b.destroyed && b.gameObject.activeInHierarchy))
        {
            Call(b, "Update");
        }
        foreach (var r in routines.Where(r => r.resumeAt <= time).ToList())
        {
            routines.Remove(r);
            if (!r.owner.destroyed) Step(r.owner, r.routine);
        }
        destroyQueue.ForEach(Remove);
        destroyQueue.Clear();
        if (pendingScene != null)
        {
            string sceneName = pendingScene;
            pendingScene = null;
            Load(sceneName);
        }
    }

    // Every object of the loaded scenes, parents before children, inactive ones too.
    public static IEnumerable<GameObject> Scene() => roots.ToList().SelectMany(Tree);

    static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));

    public static GameObject Find(string name) => Scene().FirstOrDefault(g => g.name == name);

    // Keeps the object out of the scene: it never updates and is never found, pressed or printed.
    public static GameObject Prefab(GameObject g)
    {
        roots.Remove(g);
        return g;
    }

    // The components of type T on the active objects of that name.
    static IEnumerable<T> Active<T>(string name) => Scene().Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null);

    public static bool Press(string name)
    {
        Button button = Active<Button>(name).FirstOrDefault(b => b.interactable);
        button?.onClick?.Invoke();
        return button != null;
    }

    public static bool Slide(string name, float value)
    {
        Slider slider = Active<Slider>(name).FirstOrDefault();
        if (slider != null) slider.value = value;
        return slider != null;
    }

    // Each active object's text, sprite name or button, indented under its parent.
    public static string Screen() => string.Concat(roots.ToList().Select(g => Show(g, "")));

    static string Show(GameObject g, string indent)
    {
        if (!g.activeSelf) return "";
        string below = string.Concat(g.transform.children.Select(t => Show(t.gameObject, indent + "  ")));
        Text text = g.GetComponent<Text>();
        Image image = g.GetComponent<Image>();
        Button button = g.GetComponent<Button>();
        Slider slider = g.GetComponent<Slider>();
        string shown = (text != null ? " \"" + text.text.Replace("\n", " ") + "\"" : "")
            + (image != null && image.sprite != null ? " " + image.sprite.name : "")
            + (button != null ? (button.interactable ? " [button]" : " [button, off]") : "")
            + (slider != null ? " [slider " + slider.value + "]" : "");
        return shown == "" && below == "" ? "" : indent + g.name + shown + "\n" + below;
    }

    internal static void Step(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add((owner, routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }
    }

    // Awake runs when a component is added to an active object; while a scene or a copy is built,
    // once the whole of it is there.
    internal static void Added(Component component)
    {
        if (component is MonoBehaviour b)
        {
            if (awakeQueue != null) awakeQueue.Add(b); else Awake(b);
        }
    }

    static void Awake(MonoBehaviour b)
    {
        if (!b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Awake");
    }

    static void Build(Action build)
    {
        if (awakeQueue != null)
        {
            build();
            return;
        }
        awakeQueue = new List<MonoBehaviour>();
        try
        {
            build();
        }
        finally
        {
            List<MonoBehaviour> queue = awakeQueue;
            awakeQueue = null;
            queue.ForEach(Awake);
        }
    }

    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    // The scripts declare their messages private, so they are found by name.
    static void Call(MonoBehaviour b, string message)
    {
        if (!methods.TryGetValue((b.GetType(), message), out MethodInfo method))
        {
            method = methods[(b.GetType(), message)] = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
        }
        method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    internal static void Remove(GameObject g)
    {
        if (g.destroyed) return;
        if (g.transform.parent is null) roots.Remove(g); else g.transform.parent.children.Remove(g.transform);
        MarkDestroyed(g);
    }

    static void MarkDestroyed(GameObject g)
    {
        g.destroyed = true;
        g.components.ForEach(c => c.destroyed = true);
        g.transform.children.ForEach(t => MarkDestroyed(t.gameObject));
    }

    // Copies the whole hierarchy and its components' fields; a field that points inside the
    // original points at the matching copy.
    internal static GameObject Clone(GameObject original, Transform parent, Vector3 position, Quaternion rotation)
    {
        var copies = new Dictionary<object, object>();
        GameObject copy = null;
        Build(() =>
        {
            copy = Copy(original, copies);
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value != null && copies.TryGetValue(value, out object inside) ? inside : value);
                    }
                }
            }
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.SetParent(parent);
        });
        return copy;
    }

    static GameObject Copy(GameObject original, Dictionary<object, object> copies)
    {
        var copy = new GameObject(original.name) { tag = original.tag };
        copy.SetActive(original.activeSelf);
        Transform from = original.transform, to = copy.transform;
        to.position = from.position;
        to.localPosition = from.localPosition;
        to.localScale = from.localScale;
        to.rotation = from.rotation;
        copies[original] = copy;
        copies[from] = to;
        foreach (Component component in original.components.Skip(1))
        {
            copies[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
        }
        foreach (Transform child in from.children)
        {
            Copy(child.gameObject, copies).transform.SetParent(to);
        }
        return copy;
    }
}
