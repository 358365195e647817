// Stand-in for the Unity engine (UnityEngine): Object, with Unity's null for destroyed objects, Instantiate, Destroy and Find*OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }
        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) StandIn.ScheduleDestroy(obj, Time.time + t); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            return StandIn.SceneObjects().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled))
                .Cast<Object>().ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            var copy = (T)Clone(original, parent, null);
            if (instantiateInWorldSpace) RootOf(copy).position = RootOf(original).position;
            return copy;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Instantiate(original, position, rotation, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var copy = (T)Clone(original, parent, null);
            RootOf(copy).position = position;
            RootOf(copy).rotation = rotation;
            return copy;
        }

        private static Transform RootOf(Object o) { return o is GameObject ? ((GameObject)o).transform : ((Component)o).transform; }

        // Copies the GameObject tree and its components' fields; references inside the tree point at the copies. The copies then awake.
        private static Object Clone(Object original, Transform parent, object unused)
        {
            var source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = null;
            StandIn.Deferred(() =>
            {
                copy = CopyTree(source, map);
                copy.transform.SetParent(parent, false);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                foreach (var c in map.Values.OfType<Behaviour>()) StandIn.Added(c);
            });
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform);
            map[source] = copy;
            copy.activeSelfField = source.activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
                map[c] = copy.AddComponentUnawake(c.GetType());
            foreach (Transform child in source.transform)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        // Unity's rule: public fields and [SerializeField] ones of the game's scripts; the engine's own components keep all their state.
        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is Transform)
            {
                var t = (Transform)from; var c = (Transform)to;
                c.localPosition = t.localPosition; c.localRotation = t.localRotation; c.localScale = t.localScale;
                return;
            }
            if (from is Behaviour) ((Behaviour)to).enabledField = ((Behaviour)from).enabled;
            for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!typeof(Delegate).IsAssignableFrom(field.FieldType) && (type.Assembly == typeof(Object).Assembly
                        || (field.IsPublic && !field.IsNotSerialized) || field.IsDefined(typeof(SerializeField), true)))
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
            // Listeners added at run time (AddListener) are not serialized: a copy's event starts without them.
            if (value is Events.UnityEvent) return Activator.CreateInstance(value.GetType());
            if (value is Array)
            {
                var array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++) array.SetValue(CopyValue(array.GetValue(i), map), i);
                return array;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            return value;
        }
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        private readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }
}
