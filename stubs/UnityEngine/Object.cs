// Stand-in for the Unity engine (see README.md): objects, game objects and their components.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == compares identity, as Equals already does
    public class Object
    {
        public static implicit operator bool(Object o) => o is not null;

        // As in Unity, two objects are equal only when they are the same one, whatever their types.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !ReferenceEquals(a, b);

        public static GameObject Instantiate(GameObject original) => Host.Copy(original);

        internal Object Clone() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Awake is not called here, unlike in Unity, which calls it at once on a behaviour added
        /// to an active object; the host wakes it at Start or on the next frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only the flag changes: no OnEnable or OnDisable is sent, as Unity would send.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => Host.scene.Find(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => InChildren<T>(gameObject);

        static T InChildren<T>(GameObject g)
        {
            if (!g.activeInHierarchy) return default;
            var found = g.GetComponent<T>();
            foreach (var child in g.transform.children)
                if (found == null) found = InChildren<T>(child.gameObject);
            return found;
        }

        // A copy made by Instantiate drops the state that it must not share with the original.
        internal virtual void Copied() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Host.Run(routine);

        internal override void Copied() => awoken = started = false;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
