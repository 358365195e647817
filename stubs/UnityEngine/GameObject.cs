// Stand-in for the Unity engine (UnityEngine): GameObject, its components and its active state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a scene object's components, with its transform first, and its active flag; the
    /// lookups below walk the transform tree.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool keptOnLoad;
        internal bool isAsset;
        private readonly Transform transformField;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (var type in components) AddComponent(type);
        }
        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            transformField = rectTransform ? new RectTransform() : new Transform();
            transformField.gameObjectField = this;
            components.Add(transformField);
            StandIn.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return transformField; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get { return activeSelfField && !destroyed && (transformField.parent == null || transformField.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            var before = Behaviours(true).Where(b => b.isActiveAndEnabled).ToList();
            activeSelfField = value;
            if (value) StandIn.Activated(this);
            else foreach (var b in before) StandIn.Disabled(b);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var component = AddComponentUnawake(type);
            StandIn.Added(component);
            return component;
        }
        internal Component AddComponentUnawake(Type type)
        {
            // In this stub, asking for a RectTransform returns the object's own transform, which
            // is a plain Transform unless RectTransform was among the constructor's types, so
            // AddComponent<RectTransform>() then fails its cast; Unity replaces the Transform with
            // a RectTransform.
            if (type == typeof(RectTransform)) return transformField;
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObjectField = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Tree(includeInactive).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transformField; t != null; t = t.parent)
            {
                var found = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default(T);
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// This stub only matches the object's own name. Unity's Find also accepts a hierarchy path
        /// such as "Arm/Hand".
        /// </summary>
        public static GameObject Find(string name)
        {
            return StandIn.SceneObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transformField.children.ToList())
                foreach (var go in child.gameObject.Tree(includeInactive)) yield return go;
        }

        internal IEnumerable<Behaviour> Behaviours(bool includeInactive)
        {
            return Tree(includeInactive).SelectMany(go => go.components.OfType<Behaviour>());
        }
    }
}
