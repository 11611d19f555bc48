// Stand-in for the Unity engine's scene objects: Object, GameObject, Component and Transform, in the
// smallest working form. Instantiate clones a whole hierarchy and points the clone's fields at its own
// objects; Destroy is immediate.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) => Instantiate(original, null);

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Clone(original, parent, map);
            foreach (Object copy in map.Values)
            {
                if (copy is Component c)
                {
                    Remap(c, map);
                }
            }
            clone.Wake();
            return clone;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            GameObject clone = Instantiate(original, parent);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(original.name) { activeSelf = original.activeSelf };
            clone.transform.SetParent(parent, false);
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            clone.transform.localScale = original.transform.localScale;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component c in original.components)
            {
                if (!(c is Transform))
                {
                    map[c] = clone.Attach(c.Copy());
                }
            }
            foreach (Transform child in original.transform.children.ToArray())
            {
                Clone(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        // Fields that name objects of the original hierarchy are pointed at their copies.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (System.Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object copy))
                    {
                        f.SetValue(c, copy);
                    }
                    else if (value is Object[] items)
                    {
                        var copies = (Object[])items.Clone();
                        for (int i = 0; i < copies.Length; i++)
                        {
                            if (copies[i] is Object item && map.TryGetValue(item, out Object itemCopy))
                            {
                                copies[i] = itemCopy;
                            }
                        }
                        f.SetValue(c, copies);
                    }
                }
            }
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.SetParent(null, false);
                go.Kill();
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                Engine.components.Remove(c);
                c.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = Attach(new Transform());
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            T c = Attach(System.Activator.CreateInstance<T>());
            Wake();
            return c;
        }

        public T GetComponent<T>() => (T)(object)components.Find(c => c is T);

        public T GetComponentInChildren<T>() =>
            transform.children.Aggregate(GetComponent<T>(), (found, child) => found != null ? found : child.gameObject.GetComponentInChildren<T>());

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            if (value)
            {
                Wake();
            }
            else
            {
                ForAll(go => go.components.ForEach(c => (c as MonoBehaviour)?.routines.Clear()));
            }
        }

        // Awake for every behaviour of this hierarchy that has just become active.
        internal void Wake()
        {
            if (activeInHierarchy)
            {
                ForAll(go =>
                {
                    if (go.activeInHierarchy)
                    {
                        foreach (Component c in go.components.ToArray())
                        {
                            (c as MonoBehaviour)?.WakeUp();
                        }
                    }
                });
            }
        }

        internal void Kill()
        {
            ForAll(go =>
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
                Engine.components.RemoveAll(c => c.gameObject == go);
            });
        }

        void ForAll(System.Action<GameObject> action)
        {
            action(this);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.ForAll(action);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string childName) => children.Find(c => c.name == childName);

        public Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent is null ? value : Vector3.Scale(Quaternion.Inverse(parent.rotation) * (value - parent.position), Vector3.Inverse(parent.lossyScale));
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
    }
}
