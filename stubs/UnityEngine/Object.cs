// Stands in for Unity's objects: GameObject, its components and scripts, Transform, Animator and Sprite.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        public string name;
        internal bool destroyed;

        // An object of an unloaded scene compares equal to null, as in Unity.
        static bool Gone(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return (object)a == (object)b || Gone(a) && Gone(b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// The rotation is ignored and only public fields reach the copy, unlike Unity, which
        /// applies the rotation and also copies serialized private fields.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            int from = PlayerLoop.objects.Count;
            GameObject copy = ((GameObject)original).Copy(null);
            copy.transform.position = position;
            PlayerLoop.Awake(PlayerLoop.objects.Skip(from).ToList());
            return copy;
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public void SetActive(bool value) { active = value; }

        public bool activeInHierarchy {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) {
            return PlayerLoop.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        public void SendMessage(string method, object value) {
            foreach (Component c in components.ToArray()) {
                PlayerLoop.Call(c, method, value);
            }
        }

        // A copy with its children and components; each component is a new instance with the public fields copied.
        internal GameObject Copy(Transform parent) {
            GameObject go = new GameObject(name) { tag = tag, layer = layer, active = active };
            if (parent != null) {
                go.transform.parent = parent;
            }
            foreach (Component c in components) {
                Component n = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType());
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
                    f.SetValue(n, f.GetValue(c));
                }
                if (!(c is Transform)) {
                    n.gameObject = go;
                    go.components.Add(n);
                }
            }
            foreach (Transform child in transform.children) {
                child.gameObject.Copy(go.transform);
            }
            return go;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component {
        internal bool started;
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Transform parent {
            get { return _parent; }
            // Null throws and the old parent keeps listing the child, unlike Unity, where null
            // detaches it.
            set { _parent = value; value.children.Add(this); }
        }

        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform GetChild(int index) { return children[index]; }

        public void Translate(Vector3 translation) { position += translation; }
    }

    public class Sprite : Object {
    }

    public class AnimationEvent {
        public string functionName;
        public float floatParameter;
    }

    // Clip events as the scene sets them: a bool parameter that turns on, or a state that is played,
    // sends its message at the animation step after Update.
    public class Animator : Component {
        public Dictionary<string, AnimationEvent> events = new Dictionary<string, AnimationEvent>();
        public string state { get; private set; }
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        List<AnimationEvent> queued = new List<AnimationEvent>();

        public void SetBool(string name, bool value) {
            if (value && !GetBool(name)) {
                Fire(name);
            }
            bools[name] = value;
        }

        public bool GetBool(string name) {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void Play(string stateName) {
            state = stateName;
            Fire(stateName);
        }

        void Fire(string clip) {
            AnimationEvent e;
            if (events.TryGetValue(clip, out e)) {
                queued.Add(e);
            }
        }

        internal void Step() {
            List<AnimationEvent> due = queued;
            queued = new List<AnimationEvent>();
            foreach (AnimationEvent e in due) {
                gameObject.SendMessage(e.functionName, e.floatParameter);
            }
        }

        public override string ToString() {
            return (state ?? "-") + " " + string.Join(",", bools.Where(b => b.Value).Select(b => b.Key));
        }
    }
}
