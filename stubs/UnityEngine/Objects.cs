// Stand-in for the engine's object model (UnityEngine): Object, GameObject, Component,
// Behaviour, MonoBehaviour, ScriptableObject and Transform, plain and written from what the
// game's scripts call. Messages, coroutines, Invoke and the frame loop live in EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal void Check()
        {
            if (destroyed)
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj, float t = 0f) { EngineHost.ScheduleDestroy(obj, t); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be cloned here: any other original, such as a component,
            // throws an InvalidCastException, whereas Unity clones the component's whole object
            // and returns the matching component of the copy.
            GameObject copy = ((GameObject)(Object)original).Clone(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            EngineHost.Activate(copy);
            return (T)(Object)copy;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in EngineHost.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This only constructs the instance; Unity's CreateInstance also sends Awake and OnEnable
        /// to it, and that does not happen here.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform ownTransform;
        bool isActive = true;

        /// <summary>
        /// Any string is accepted as a tag here; Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get { Check(); return ownTransform; } }

        public GameObject gameObject { get { Check(); return this; } }

        public bool activeSelf { get { return isActive; } }

        public bool activeInHierarchy
        {
            get { return isActive && (ownTransform.parent == null || ownTransform.parent.owner.activeInHierarchy); }
        }

        public bool CompareTag(string value) { return tag == value; }

        public void SetActive(bool value)
        {
            Check();
            if (isActive == value) return;
            var before = new List<KeyValuePair<GameObject, bool>>();
            Collect(this, before);
            isActive = value;
            foreach (var pair in before)
                if (pair.Key.activeInHierarchy != pair.Value) EngineHost.ActivationChanged(pair.Key, !pair.Value);
        }

        static void Collect(GameObject go, List<KeyValuePair<GameObject, bool>> into)
        {
            into.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
            foreach (Transform child in go.ownTransform.children) Collect(child.owner, into);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Check();
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(need.type) == null) AddComponent(need.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            EngineHost.Serialize(c, 0);
            components.Add(c);
            if (activeInHierarchy) EngineHost.Activate(this);
            return c;
        }

        public Component GetComponent(Type type)
        {
            Check();
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public T[] GetComponents<T>()
        {
            Check();
            var found = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            Check();
            if (!activeInHierarchy) return default(T);
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            foreach (Transform child in ownTransform.children)
            {
                T t = child.owner.GetComponentInChildren<T>();
                if (t != null) return t;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            Check();
            if (!activeInHierarchy) return;
            // A message that no script takes is silently dropped here; Unity's default SendMessage
            // logs an error when there is no receiver.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    EngineHost.Call(mb, methodName, value == null ? new object[0] : new[] { value });
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name);
            copy.tag = tag;
            copy.isActive = isActive;
            copy.ownTransform.parent = parent;
            copy.ownTransform.localPosition = ownTransform.localPosition;
            copy.ownTransform.localRotation = ownTransform.localRotation;
            copy.ownTransform.localScale = ownTransform.localScale;
            foreach (Component c in components)
                if (!(c is Transform) && !c.destroyed) copy.components.Add(c.CloneFor(copy));
            foreach (Transform child in ownTransform.children) child.owner.Clone(copy.ownTransform);
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { Check(); owner.Check(); return owner; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string value) { return gameObject.CompareTag(value); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

        internal virtual Component CloneFor(GameObject copy)
        {
            // MemberwiseClone copies fields shallowly: lists and arrays are shared with the
            // original, and references to objects inside the cloned hierarchy still point at the
            // originals, whereas Unity copies serialized fields and remaps such references to the
            // clones.
            var c = (Component)MemberwiseClone();
            c.owner = copy;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && !destroyed && owner.activeInHierarchy && EngineHost.building == 0)
                    EngineHost.Call(mb, value ? "OnEnable" : "OnDisable", new object[0]);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineHost.Find(GetType(), methodName, 0);
            // A name with no parameterless method gives a NullReferenceException here, where Unity
            // logs an error instead; neither overload checks that the object is active, while
            // Unity refuses to start a coroutine on an inactive object.
            return EngineHost.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, methodName); }

        internal override Component CloneFor(GameObject copy)
        {
            var c = (MonoBehaviour)base.CloneFor(copy);
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;

        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                // World position and rotation are kept, but localScale is not adjusted, so the
                // world scale changes under a scaled parent; Unity's parent setter keeps the world
                // scale too.
                position = p;
                rotation = r;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

        Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitingFor;
        internal int yieldFrame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type type) { this.type = type; }
    }
}
