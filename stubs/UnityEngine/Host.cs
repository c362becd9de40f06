// Stand-in for the Unity engine (see README.md): the host's side of it, which the start and the
// tests call to run the scene: messages, frames, coroutines, triggers, Instantiate and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(IEnumerator routine, double due, int frame)> routines = new List<(IEnumerator, double, int)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frame;
        static bool running, unload;

        // The scene index that SceneManager.LoadScene asked for, or -1.
        public static int SceneAskedFor { get; private set; } = -1;

        static double Now => frame * (double)Time.deltaTime;

        public static void Reset()
        {
            EndScene();
            frame = 0;
            running = false;
            SceneAskedFor = -1;
            (Input.clicked, Input.mouseX, Debug.last) = (false, 0, null);
        }

        // Takes an object and its children out of the scene, to serve as a prefab.
        public static GameObject Prefab(GameObject g)
        {
            scene.Remove(g);
            foreach (var child in g.transform.children) Prefab(child.gameObject);
            return g;
        }

        // Starts the scene once all its fields are set: Awake on every active object's behaviours.
        public static void Start()
        {
            running = true;
            foreach (var b in Behaviours()) Awake(b);
        }

        // The mouse goes to screen point (x, y) and clicks; GetMouseButtonDown(0) is true for the next frame.
        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.clicked = true;
        }

        // The mouse moves dx along X during the next frame.
        public static void MoveMouse(float dx) => Input.mouseX = dx;

        public static void Frames(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            foreach (var b in Behaviours())
            {
                Awake(b);
                if (b.enabled && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Send("FixedUpdate");
            Triggers();
            Send("Update");
            foreach (var r in routines.ToArray())
                if (r.frame < frame && r.due <= Now + 1e-6)
                {
                    routines.Remove(r);
                    Run(r.routine);
                }
            frame++;
            (Input.clicked, Input.mouseX) = (false, 0);
            if (unload) EndScene();
        }

        internal static void Load(int index)
        {
            SceneAskedFor = index;
            unload = true;
        }

        static void EndScene()
        {
            scene.Clear();
            routines.Clear();
            touching.Clear();
            unload = false;
        }

        // Runs a coroutine up to its next yield; it goes on once the frame's time reaches its wait.
        internal static void Run(IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            routines.Add((routine, Now + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
        }

        internal static List<BoxCollider> Colliders() =>
            scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).ToList();

        static List<MonoBehaviour> Behaviours() =>
            scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
        }

        static void Send(string message)
        {
            foreach (var b in Behaviours())
                if (b.enabled && b.started && b.gameObject.activeInHierarchy) Send(b, message);
        }

        // A message is found by name, public or private; an exception in it is printed and the frame goes on.
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // OnTriggerEnter goes to both objects when a trigger's box starts to overlap another box.
        static void Triggers()
        {
            var boxes = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
                    foreach (var m in a.gameObject.components.OfType<MonoBehaviour>()) Send(m, "OnTriggerEnter", b);
                    foreach (var m in b.gameObject.components.OfType<MonoBehaviour>()) Send(m, "OnTriggerEnter", a);
                }
            touching = now;
        }

        // Instantiate: the object with its children and components, named "NAME(Clone)", with the
        // fields that referred to the original or its children pointed at their copies.
        internal static GameObject Copy(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = CopyTree(original, null, copies);
            copy.name = original.name + "(Clone)";
            foreach (var c in copies.Values.OfType<Component>())
                for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(c) is Object o && copies.TryGetValue(o, out var to))
                            field.SetValue(c, to);
            if (running)
                foreach (var b in copies.Values.OfType<MonoBehaviour>())
                    if (b.gameObject.activeInHierarchy) Awake(b);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (var c in original.components.Where(c => c is not Transform))
            {
                var component = (Component)c.Clone();
                component.gameObject = copy;
                component.Copied();
                copy.components.Add(component);
                copies[c] = component;
            }
            foreach (var child in original.transform.children) CopyTree(child.gameObject, copy.transform, copies);
            return copy;
        }
    }
}
