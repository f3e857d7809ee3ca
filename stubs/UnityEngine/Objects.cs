// Stand-in for the Unity engine (not Unity itself): game objects, components, transforms and
// script lifecycle, with only the members that src/ calls. Engine.cs is the host side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static Object FindObjectOfType(Type type)
        {
            return Engine.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components).FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        /// <summary>An active copy in the scene; fields that pointed into the original point into the copy.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = original.Copy(map);
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        object v = f.GetValue(c);
                        if (v != null && !f.FieldType.IsValueType && map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
                    }
            copy.transform.parent = null;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!value) StopCoroutines();
        }

        void StopCoroutines()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>()) b.routines.Clear();
            foreach (Transform child in transform.children) child.gameObject.StopCoroutines();
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T AddComponent<T>() where T : Component, new()
        {
            // Here Awake waits for the next frame's Awake pass, unlike Unity, which runs Awake of
            // a script added to an active object before AddComponent returns.
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SendMessage(string methodName)
        {
            // Here a method that no script has is skipped silently, unlike Unity, whose
            // SendMessage by default logs an error when nothing receives it.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // Any tag string is accepted and an unmatched one gives null, unlike Unity, which
            // throws for a tag not defined in the project.
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }

        internal GameObject Copy(Dictionary<object, object> map)
        {
            // Fields are copied shallowly, so an array or list held by a script is shared by
            // original and clone, unlike Unity, which copies serialized arrays and lists into the
            // clone.
            var copy = (GameObject)MemberwiseClone();
            copy.name = name + "(Clone)";
            copy.components = new List<Component>();
            map[this] = copy;
            foreach (Component c in components)
            {
                Component cc = c.Copy();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            copy.transform = (Transform)map[transform];
            copy.transform.children = new List<Transform>();
            Engine.objects.Add(copy);
            foreach (Transform child in transform.children)
            {
                Transform cc = child.gameObject.Copy(map).transform;
                cc.parentTransform = copy.transform;
                copy.transform.children.Add(cc);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Routine> routines = new List<Routine>();

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            // Clones get Awake and Start in later frames here, while Unity runs Awake of an active
            // clone's scripts inside Instantiate.
            copy.awoken = copy.started = false;
            copy.routines = new List<Routine>();
            return copy;
        }

        /// <summary>Runs at once up to the first yield; the rest waits in scaled game time.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { body = routine };
            if (r.Step()) routines.Add(r);
        }

        public void StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
    }

    class Routine
    {
        public IEnumerator body;
        public double resumeAt;

        public bool Step()
        {
            if (!body.MoveNext()) return false;
            var wait = body.Current as WaitForSeconds;
            resumeAt = Engine.clock + (wait == null ? 0 : wait.seconds);
            return true;
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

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
                position = p;
                rotation = r;
            }
        }

        public Transform root { get { return parent == null ? this : parent.root; } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
