// Stand-in for the UnityEngine engine (not the engine itself): objects, components, transforms and
// behaviours held in plain memory, so that the game's scripts run without the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Holds engine objects in plain memory: each GameObject registers in EngineLoop.Objects when
    /// constructed, Destroy takes it and its subtree out of that list, FindObjectOfType and
    /// Instantiate walk it, and activation changes reach behaviours through EngineLoop.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        internal virtual bool IsAlive { get { return !destroyed; } }

        public static implicit operator bool(Object o) { return o != null; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || !a.IsAlive;
            bool bNull = ReferenceEquals(b, null) || !b.IsAlive;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !IsAlive; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>
        /// Empty in this stub, whereas Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>Disables a game object and takes it, with its children, out of the scene; it
        /// then compares equal to null.</summary>
        public static void Destroy(Object obj)
        {
            // Destroy acts at once here, where Unity defers it to the end of the frame; a
            // component argument fails this cast, whereas Unity removes just that component.
            GameObject go = (GameObject)obj;
            go.SetActive(false);
            go.transform.SetParentLocal(null);
            Forget(go.transform);
        }

        static void Forget(Transform t)
        {
            t.gameObject.destroyed = true;
            EngineLoop.Objects.Remove(t.gameObject);
            foreach (Transform child in t.children) Forget(child);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineLoop.Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c)) return c;
                }
            }
            return null;
        }

        public static Object Instantiate(Object original)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            clone.name = source.name + "(Clone)";
            if (clone.activeSelf) EngineLoop.Propagate(clone, true);
            return map[original];
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Instantiate(original);
            Transform t = clone is Component c ? c.transform : ((GameObject)clone).transform;
            t.position = position;
            t.localRotation = rotation;
            return clone;
        }

        // Copies the hierarchy: new objects, new components, transforms with their local pose.
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name);
            clone.activeSelf = source.activeSelf;
            clone.tag = source.tag;
            clone.ReplaceTransform((Transform)Activator.CreateInstance(source.transform.GetType(), true));
            Transform from = source.transform, to = clone.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localRotation = from.localRotation;
            if (from is RectTransform rf) ((RectTransform)to).sizeDelta = rf.sizeDelta;
            map[source] = clone;
            map[from] = to;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                map[c] = clone.AddComponentInactive(c.GetType());
            }
            foreach (Transform child in from.children)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.SetParentLocal(to);
            }
            return clone;
        }

        // Public fields are the serialized ones: they are copied, references into the copied
        // hierarchy pointing at the copy. Private fields keep their initial values, as in the engine.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                // Only public fields are copied here; Unity also copies private fields marked
                // SerializeField.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(from);
                    if (value is IList list && value.GetType().IsGenericType)
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list) copy.Add(Remap(item, map));
                        value = copy;
                    }
                    // Plain serializable class instances are shared by reference here, while Unity
                    // gives the clone its own copies.
                    f.SetValue(to, Remap(value, map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out Object mapped) ? mapped : value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        internal override bool IsAlive { get { return !destroyed && gameObject.IsAlive; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub: changing it calls no OnEnable or OnDisable, which Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && IsAlive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            var t = new Transform();
            t.gameObject = this;
            transform = t;
            this.components.Add(t);
            EngineLoop.Objects.Add(this);
            foreach (Type type in components) AddComponent(type);
        }

        // The new transform takes the old one's place, parent and local pose.
        internal void ReplaceTransform(Transform t)
        {
            Transform old = transform;
            t.gameObject = this;
            components[components.IndexOf(old)] = t;
            transform = t;
            t.localPosition = old.localPosition;
            t.localScale = old.localScale;
            t.localRotation = old.localRotation;
            Transform parent = old.parent;
            old.SetParentLocal(null);
            t.SetParentLocal(parent);
        }

        internal Component AddComponentInactive(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                ReplaceTransform((Transform)Activator.CreateInstance(type, true));
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            Component c = AddComponentInactive(type);
            if (c is MonoBehaviour b && activeInHierarchy) EngineLoop.Enable(b);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) EngineLoop.Propagate(this, !was);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b) EngineLoop.Send(b, methodName, value);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            // World position here is only the sum of local positions up the chain; unlike Unity,
            // parent rotation and scale play no part.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        // Setting the parent keeps the world position, as in the engine.
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 world = position;
                SetParentLocal(value);
                position = world;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            if (!ReferenceEquals(_parent, null)) _parent.children.Remove(this);
            _parent = value;
            if (!ReferenceEquals(value, null)) value.children.Add(this);
        }

        public Transform Find(string name)
        {
            foreach (Transform child in children)
            {
                // Only direct children with this exact name match; Unity's Find also takes
                // slash-separated paths.
                if (child.name == name) return child;
            }
            return null;
        }

        public void Rotate(float x, float y, float z)
        {
            localRotation.eulerAngles += new Vector3(x, y, z);
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }

        public Coroutine StartCoroutine(IEnumerator routine) { return StartNamed(routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartNamed((IEnumerator)EngineLoop.Send(this, methodName), methodName);
        }

        Coroutine StartNamed(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            var c = new Coroutine { routine = routine, methodName = methodName };
            coroutines.Add(c);
            EngineLoop.Advance(c);
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines) if (c.methodName == methodName) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines) c.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.Invokes.Add((Time.time + time, this, methodName));
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
