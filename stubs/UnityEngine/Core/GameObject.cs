// Stand-in for Unity's UnityEngine.GameObject: components, activation and the scene-wide finds by name and tag.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Scene owningScene;
        private bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, typeof(Transform)) { }

        /// <summary>Stand-in: an object whose transform is of the given kind (Transform or RectTransform), for clones.</summary>
        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            Player.Register(this);
            AddComponent(transformType);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public Scene scene { get { return owningScene; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// RequireComponent is not honoured here: only the named type is added, unlike Unity, which
        /// first adds the components it requires.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            if (component is MonoBehaviour) SerializedDefaults.Fill(component);
            component.gameObject = this;
            components.Add(component);
            Player.Added(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }

        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.components.OfType<T>());
            return found.ToArray();
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Hierarchy().Select(go => go.activeInHierarchy).ToList();
            active = value;
            var all = Hierarchy().ToList();
            for (int i = 0; i < all.Count; i++)
                if (before[i] != all[i].activeInHierarchy) Player.ActivationChanged(all[i], !before[i]);
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var go in child.gameObject.Hierarchy()) yield return go;
        }

        /// <summary>An active object by name, or by a path of names from a root object, separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            if (!name.Contains("/")) return Player.FindLive<GameObject>(false).FirstOrDefault(go => go.name == name);
            var path = name.TrimStart('/').Split(new[] { '/' }, 2);
            return Player.FindLive<GameObject>(false).Where(go => go.name == path[0] && go.transform.parent == null)
                .Select(go => go.transform.Find(path[1])).FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy)?.gameObject;
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Player.FindLive<GameObject>(false).FirstOrDefault(go => go.tag == tag); }
    }
}
